/*
 * Reads a sender's poll list and wraps the bare response body into the envelope shape
 * ReadPollListResponseEntry deserializes from. It then turns each entry into a Poll and raises
 * ReadPollListDone on SquareApiManager. OngoingPollCount is filled during OnResult, so it only
 * means something after the response has been handled.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

using evlaVo.Messenger.Utility.Helper.Pattern;

using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Entity;

namespace Presence2
{
	/// <summary>
	/// PollListRequest 을 정의함 [poll]
	/// </summary>
	internal class PollListRequest : ApiRequestBase<LookupRequest, ReadPollListResponseEntry>
	{
		#region [필드 및 속성 선언]

		private int _ongoingPollCount = 0;

		public int OngoingPollCount {
			get { return _ongoingPollCount; }
			private set { _ongoingPollCount = value; }
		}

		#endregion

		private string _senderKey = string.Empty;

		#region [내부 사용]

		#region [PollListRequest]
		/// <summary>
		/// PollListRequest 생성자
		/// </summary>
		/// <param name="senderKey"></param>
		internal PollListRequest(string senderKey)
		{
			Mode = RequestKind.GetPollList;
			Request = new LookupRequest(senderKey);
			this._senderKey = senderKey;
		}

		protected override ReadPollListResponseEntry DeserializeResponse(HttpWebResponse response)
		{
			ReadPollListResponseEntry entry = new ReadPollListResponseEntry();
			using (Stream responseStream = response.GetResponseStream())
			{
				string jsonMessage = string.Empty;

				string responseContentString = string.Empty;
				StreamReader readStream = new StreamReader(responseStream);

				responseContentString = readStream.ReadToEnd();
				// The raw body becomes the responseVO value next to a fixed header with isError
				// false and resultCode "0", so [a,b] turns into
				// {"responseVO":[a,b],"resHeader":{...}}.
				jsonMessage = "{\"responseVO\":" + responseContentString 
							+ ",\"resHeader\":{\"isError\":false,\"resultCode\":\"0\", \"resultDesc\":\"\"}}";
				entry = JsonConvert.DeserializeObject<ReadPollListResponseEntry>(jsonMessage);
			}
			return entry;
		}

		protected override bool OnResult(ReadPollListResponseEntry message)
		{
			List<Poll> pollList = new List<Poll>();

			if (null != message)
			{
				if( null != message.PollVOs )
				{
					// Counts entries whose status code, upper-cased, equals STAKCD02; with no
					// PollVOs the count keeps its earlier value.
					this.OngoingPollCount = message.PollVOs.Count(t => t.srvyStatsCdByUtil.ToUpperInvariant() == "STAKCD02");

					foreach (ReadPollResponseEntry responseEntry in message.PollVOs)
					{
						pollList.Add(new Poll(responseEntry));
					}
				}
			}

            // Raised even for a null message or missing PollVOs, in which case listeners receive
            // an empty list.
            SingletonLazy<SquareApiManager>.Instance.RaiseReadPollListDone(this._senderKey, pollList);

			return true;
		}
		#endregion

		#endregion
	}
}
