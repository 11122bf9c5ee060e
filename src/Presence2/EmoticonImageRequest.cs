using System;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Net;

using evlaVo.Messenger.SquareApi.HttpResponseEntry;

using evlaVo.Messenger.SquareApi.Enumeration;

namespace Presence2
{
	/// <summary>
	/// EmoticonImageRequest 을 정의함 [emoticon image]
	/// </summary>
	internal class EmoticonImageRequest : ApiRequestBase<EmoticonRequest, BaseJsonEntry>
	{
		#region [상수 선언]

		// buffer size
		private const int BufferSize = 1024;

		#endregion


		#region [필드 및 속성 선언]

		// count
		private int _responsedContentSize;
		// responsed content
		private byte[] _responsedContent;
		// responsed content length
		private int _contentLength;

		// image
		internal Image DownloadedImage;

		#endregion


		#region [내부 사용]

		#region [EmoticonImageRequest]
		/// <summary>
		/// EmoticonImageRequest 생성자
		/// </summary>
		internal EmoticonImageRequest(string fileName, EmoticonSize size)
		{
			Mode = RequestKind.GetEmoticonImage;
			Request = new EmoticonRequest(fileName, size);
			_responsedContentSize = 0;
			// The buffer starts at one BufferSize block and grows one block at a time while the
			// body is read.
			_responsedContent = new byte[BufferSize];
		}

		protected override BaseJsonEntry DeserializeResponse(HttpWebResponse response)
		{
			this.StatusCode = response.StatusCode;
			//Content-Type: image/jpeg 
			//Content-Length : 8770 

			string contentType = response.ContentType; //형식 (image/jpeg)
			string s = response.Headers["Content-Length"]; //size

			// _contentLength tracks buffer capacity, not the Content-Length header, which is read
			// but never used for sizing.
			_contentLength = _responsedContent.Length;

			using (Stream responseStream = response.GetResponseStream())
			{
				// initialize
				_responsedContentSize = 0;

				// 서버에서 온 자료를 찾는다.
				while (true)
				{
					// buffer needed
					if (_contentLength == _responsedContentSize)
					{
						// compute and update
						_contentLength = _responsedContent.Length + BufferSize;

						// update new reponsed ccontent
						byte[] newContent = new byte[_responsedContent.Length + BufferSize];

						// copy data from _responsedContent to newContent
						Buffer.BlockCopy(_responsedContent, 0, newContent, 0, _responsedContent.Length);

						// change to newContent
						_responsedContent = newContent;
					}

					// read
					int nRead = responseStream.Read(_responsedContent, _responsedContentSize, _contentLength - _responsedContentSize);
					// complete
					if (nRead == 0)
					{
						// stop
						break;
					}

					// update size
					_responsedContentSize += nRead;
				}
			}

			// The image bytes stay in the fields for OnResult, so no JSON entry is returned here.
			return null;
		}

		/// <summary>
		/// OnResult [run protected]
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		protected override bool OnResult(BaseJsonEntry message)
		{
			// A 204 reply carries no image, so the call fails and DownloadedImage stays unset.
			if (this.StatusCode == System.Net.HttpStatusCode.NoContent)
			{
				return false;
			}

			// parse to image
			byte[] imageBytes;

			// An exactly full buffer is used as is; otherwise the bytes are copied out so trailing
			// unused space is not handed to the decoder.
			if (_responsedContentSize == _contentLength)
			{
				imageBytes = _responsedContent;
			}
			else
			{
				imageBytes = new byte[_responsedContentSize];
				Buffer.BlockCopy(_responsedContent, 0, imageBytes, 0, _responsedContentSize);
			}

			MemoryStream imageBuffer = new MemoryStream(imageBytes);
			// GDI+ needs the source stream to stay open for the image's lifetime, so the
			// MemoryStream is not disposed here.
			DownloadedImage = Image.FromStream(imageBuffer);

			return true;
		}
		#endregion

		#endregion
	}
}
