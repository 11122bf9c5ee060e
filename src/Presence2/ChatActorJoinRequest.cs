/*
 * Sends a chat actor join request for a square and reports the outcome through SquareApiManager. A
 * parsed response raises the join-done event and an error body raises the join-failed event, both
 * keyed by the square id as a string.
 */
using System;

using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace Presence2
{
	internal class ChatActorJoinRequest : ApiRequestBase<VChatStatusInquiry, VIVChatActorJoinResponseEntry>
	{
		#region [내부 사용[]
		private long _squareId;
		private bool _hasSenderData;
		#endregion

		#region[Method]

		internal ChatActorJoinRequest(long squareId,
			string targetSquareUri,
			bool hasData,
			bool isdetail)
		{
			Mode = RequestKind.VIVChatActorJoin;
			Request = new VChatStatusInquiry(squareId, targetSquareUri, isdetail);

			_squareId = squareId;

			// Not used to build the request; it is only passed through to the join-done event.
			_hasSenderData = hasData;
		}

		/// <summary>
		/// HandleErrorBody [run protected]
		/// </summary>
		/// <param name="message"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		protected override bool HandleErrorBody(string message, out bool result)
		{
			AppLog.VChatInfo("VIVChatActorJoinCall error:" + message);

			// The error text is upper-cased with the invariant culture before it reaches
			// listeners, so an error "timeout" arrives as "TIMEOUT".
			SingletonLazy<SquareApiManager>.Instance.RaiseJoinVChatActorFailed(this._squareId.ToString(), message.ToUpperInvariant());

			result = true;

			return false;
		}

		protected override bool OnResult(VIVChatActorJoinResponseEntry message)
		{
			SingletonLazy<SquareApiManager>.Instance.RaiseJoinVChatActorDone(this._squareId.ToString(), this._hasSenderData, message);
			return base.OnResult(message);
		}
		#endregion

	}


}
