/*
 * Fetches the schedule list for a sender and wraps the bare response body into the envelope
 * GetScheduleListResponseEntry deserializes from. It raises GetScheduleListDone on
 * SquareApiManager only when the base handling reports data.
 */
using System.IO;
using System.Net;

using evlaVo.Messenger.Utility.Helper.Pattern;

using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

using Newtonsoft.Json;

namespace Presence2
{
	/// <summary>
	/// ScheduleListRequest 을 정의함 [schedule]
	/// </summary>
	internal class ScheduleListRequest : ApiRequestBase<RegisterRequest, GetScheduleListResponseEntry>
	{
		/// <summary>
		/// Holds the sender key given to the constructor; it is passed to the done event to say
		/// which sender the list belongs to.
		/// </summary>
		string _targetTable = string.Empty;

		#region [내부 사용]

		#region [ScheduleListRequest]
		/// <summary>
		/// ScheduleListRequest 생성자
		/// </summary>
		internal ScheduleListRequest(string deviceIpAddress, string deviceUUID, string senderKey, string brandID)
		{
			_targetTable = senderKey;
			Mode = RequestKind.GetScheduleList;
			Request = new RegisterRequest(deviceIpAddress, deviceUUID, senderKey, brandID);
		}

		protected override GetScheduleListResponseEntry DeserializeResponse(HttpWebResponse response)
		{
			GetScheduleListResponseEntry entry = new GetScheduleListResponseEntry();
			string jsonMessage = string.Empty;

			using (Stream responseStream = response.GetResponseStream())
			{
				string responseContentString = string.Empty;
				StreamReader readStream = new StreamReader(responseStream);

				responseContentString = readStream.ReadToEnd();

				// Same wrapping as PollListRequest: the body is placed under responseVO beside a
				// fixed header with isError false and resultCode "0".
				jsonMessage = "{\"responseVO\":" + responseContentString
							+ ",\"resHeader\":{\"isError\":false,\"resultCode\":\"0\", \"resultDesc\":\"\"}}";

				entry = JsonConvert.DeserializeObject<GetScheduleListResponseEntry>(jsonMessage);

			}
			return entry;
		}

		protected override bool OnResult(GetScheduleListResponseEntry message)
		{
			bool hasData = base.OnResult(message);

			if (hasData)
			{
				SingletonLazy<SquareApiManager>.Instance.RaiseGetScheduleListDone(message, this._targetTable);
				return true;
			}

			// No event is raised when the base reports no data.
			return false;
		}

		#endregion
	}
	#endregion
}
