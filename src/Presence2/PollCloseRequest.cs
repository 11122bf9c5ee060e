/*
 * Sends a poll-close update for a target and item. When the reply's survey id is non-empty, it
 * raises the end-poll-done event with the stored target id and that survey id; OnResult returns
 * true either way.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.Utility.Helper.Pattern;
using System;

namespace Presence2
{
    internal class PollCloseRequest : ApiRequestBase<ContactUpdateRequest, PollCloseEntry>
    {
        private String targetId = String.Empty;

        internal PollCloseRequest(String targetId, String itemId)
        {
            this.Mode = RequestKind.POLL_CLOSE;
            this.Request = new ContactUpdateRequest(targetId, itemId);

            this.targetId = targetId;
        }

        protected override bool OnResult(PollCloseEntry result)
        {
            if (!string.IsNullOrEmpty(result.srvyId))
            {
                SingletonLazy<SquareApiManager>.Instance.RaiseEndPollDone(this.targetId, result.srvyId);
            }

            return true;
        }
    }
}
