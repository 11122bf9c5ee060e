/*
 * Asks the file server for an object's download and streaming URLs through a signed request and
 * keeps them for the caller. Error bodies and empty responses are turned into FailedStatusCode, so
 * the caller can tell four specific file-server error codes apart from other failures.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Util;
using System.Net;

namespace Presence2
{
	internal class FileForwardRequest : ApiRequestBase<SignedRequest, FileForwardResponseEntry>
	{
		private string _DownloadUrl;
		public string DownloadUrl
		{
			get { return _DownloadUrl; }
			private set { _DownloadUrl = value; }
		}

		private string _StreamingUrl;
		public string StreamingUrl
		{
			get { return _StreamingUrl; }
			private set { _StreamingUrl = value; }
		}

		private string _FailedStatusCode;
		public string FailedStatusCode
		{
			get { return _FailedStatusCode; }
			private set { _FailedStatusCode = value; }
		}

		public FileForwardRequest(string name, string objectId, string destination, byte[] key)
		{
			this.Mode = RequestKind.Download;
			this.Request = new SignedRequest(name, objectId, destination, key);
		}

		/// <summary>
		/// Base handling runs first and its result wins if it reports an auth failure. Otherwise
		/// the result is false, and IsAuthFailed is set to true only when the body parses to one of
		/// the four resource error codes, which is then kept in FailedStatusCode.
		/// </summary>
		protected override bool HandleErrorBody(string ResponseContent, out bool IsAuthFailed)
		{
			var error = JSONString.ParseContent<FileServerErrorResponseEntry>(ResponseContent);
			bool ret = base.HandleErrorBody(ResponseContent, out IsAuthFailed);

			if (IsAuthFailed)
				return ret;

			ret = false;
			IsAuthFailed = true;

			if (error != null && (error.errorCode == StringResources.ReadPrefixedString(32282) || error.errorCode == StringResources.ReadPrefixedString(29565) ||
				error.errorCode == StringResources.ReadPrefixedString(33679) || error.errorCode == StringResources.ReadPrefixedString(33698)))
			{
				FailedStatusCode = error.errorCode;
			}
			else
			{ IsAuthFailed = false; }

			return ret;
		}

		protected override bool OnResult(FileForwardResponseEntry content)
		{
			// A missing body or a 204 records the same resource code that FileDownloadRequest
			// checks to set FileExpired.
			if (content == null || this.StatusCode == HttpStatusCode.NoContent)
			{
				FailedStatusCode = StringResources.ReadPrefixedString(32282);
				return false;
			}
			// Success needs a non-empty Download_Url; StreamingUrl is copied as is and may be
			// empty.
			if (!string.IsNullOrEmpty(content.Download_Url))
			{
				DownloadUrl = content.Download_Url;
				StreamingUrl = content.Streaming_url;
				return true;
			}
			return false;
		}
	}
}
