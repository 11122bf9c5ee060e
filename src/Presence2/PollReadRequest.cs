/*
 * Reads one poll by id for a sender. Before the base handling runs, it raises ReadPollDone on
 * SquareApiManager with the poll id taken from the response, the full entry and the closed flag
 * given at construction.
 */
using evlaVo.Messenger.Utility.Helper.Pattern;

using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace Presence2
{
	/// <summary>
	/// PollReadRequest 을 정의함 [poll]
	/// </summary>
	internal class PollReadRequest : ApiRequestBase<LoginRequest2, ReadPollResponseEntry>
	{
		#region [필드 및 속성 선언]

		private string _senderKey = string.Empty;
		private bool _isClosed;

		#endregion

		#region [내부 사용]

		#region [PollReadRequest]
		/// <summary>
		/// PollReadRequest 생성자
		/// </summary>
		/// <param name="senderKey"></param>
		/// <param name="targetPollId"></param>
		/// <param name="isClosed"></param>
		internal PollReadRequest(string senderKey, string targetPollId, bool isClosed)
		{
			this._senderKey = senderKey;
			this._isClosed = isClosed;

			Mode = RequestKind.GetPollById;
			Request = new LoginRequest2(senderKey, targetPollId);
		}

		protected override bool OnResult(ReadPollResponseEntry message)
		{
			// The closed flag is passed through unchanged, and the last argument is always true
			// for this request.
			SingletonLazy<SquareApiManager>.Instance.RaiseReadPollDone(this._senderKey, message.srvyId, message, this._isClosed, true);
			return base.OnResult(message);
		}
		#endregion

		#endregion
	}
}
