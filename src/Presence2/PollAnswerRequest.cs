/*
 * Sends a poll-answer request for a target and item. On any result it raises the delete-poll-done
 * event on SquareApiManager with the target, item and chatroom ids.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.Utility.Helper.Pattern;
using System;
using PollAnswerEntry = Presence2.PlaceholderJsonEntry;

namespace Presence2
{
    internal class PollAnswerRequest : ApiRequestBase<ContactRequest, PollAnswerEntry>
    {
        private String targetId = String.Empty;
        private String itemId = String.Empty;
        /// <summary>
        /// Not sent with the request; kept only to pass to the event.
        /// </summary>
        private String chatroomId = String.Empty;

        internal PollAnswerRequest(String targetId, String itemId, String chatroomId)
        {
            this.Mode = RequestKind.POLL_ANSWER;
            this.Request = new ContactRequest(targetId, itemId);

            this.targetId = targetId;
            this.itemId = itemId;
            this.chatroomId = chatroomId;
        }

        protected override bool OnResult(PollAnswerEntry result)
        {
            SingletonLazy<SquareApiManager>.Instance.RaiseDeletePollDone(this.targetId, this.itemId, this.chatroomId);
            return true;
        }
    }
}
