/*
 * Submits a sender's answers to a poll and raises ResponsePollDone on SquareApiManager with the
 * poll id from the response. Error bodies go to the base handler first, and this class only takes
 * over when the base sets result to false.
 */
using System.Collections.Generic;


using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Model;
using RespPollResponseEntry = evlaVo.Messenger.SquareApi.HttpResponseEntry.AddRespPollResponseEntry;

namespace Presence2
{
	/// <summary>
	/// PollResponseRequest 을 정의함 [poll]
	/// </summary>
	internal class PollResponseRequest : ApiRequestBase<SubmitExamplesRequest, RespPollResponseEntry>
	{
		#region [필드 및 속성 선언]

		private string _senderKey = string.Empty;

		#endregion

		#region [내부 사용]

		#region [PollResponseRequest]
		/// <summary>
		/// PollResponseRequest 생성자
		/// </summary>
		/// <param name="senderKey"></param>
		/// <param name="srvyId"></param>
		/// <param name="srvyEpid"></param>
		/// <param name="exampleVoList"></param>
		internal PollResponseRequest(string senderKey, string srvyId, string srvyEpid, List<ExampleVO> exampleVoList)
		{
			this._senderKey = senderKey;

			Mode = RequestKind.SubmitPollAnswer;
			Request = new SubmitExamplesRequest(senderKey, srvyId, srvyEpid, exampleVoList);
		}

		protected override bool OnResult(RespPollResponseEntry message)
		{
			SingletonLazy<SquareApiManager>.Instance.RaiseResponsePollDone(this._senderKey, message.SrvyId);
			return base.OnResult(message);
		}

		/// <summary>
		/// HandleErrorBody [run protected]
		/// </summary>
		/// <param name="message"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		protected override bool HandleErrorBody(string message, out bool result)
		{
            // The base decides first: if it sets result to true, its return value is passed on as
            // is.
            var done = base.HandleErrorBody(message, out result);
            if( result )
			{
               return done;
			}

		   // Otherwise result is forced to true and false is returned, the same pair
		   // ChatActorJoinRequest returns for its errors.
		   result = true;

			return false;
		} 
		#endregion

		#endregion
	}
}
