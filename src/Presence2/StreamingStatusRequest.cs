/*
 * Queries an object's streaming status and exposes the reported percentage and streaming URL.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Util;

namespace Presence2
{
	internal class StreamingStatusRequest : ApiRequestBase<ParameterRequest, FileStreamingStatusResponseEntry>
	{
		private int _Percent;
		public int Percent
		{
			get { return _Percent; }
			private set { _Percent = value; }
		}
		private string _StreamingUrl;
		public string StreamingUrl
		{
			get { return _StreamingUrl; }
			private set { _StreamingUrl = value; }
		}


		internal StreamingStatusRequest(string objectId)
		{
			this.Mode = RequestKind.Streaming;
			this.Request = new ParameterRequest(objectId);
		}

		protected override bool OnResult(FileStreamingStatusResponseEntry content)
		{
			// int.Parse throws if Percent is null or not an integer, and null content throws here
			// before the base result is reached.
			Percent = int.Parse(content.Percent);
			StreamingUrl = content.Streaming_url;
			return base.OnResult(content);
		}
	}
}
