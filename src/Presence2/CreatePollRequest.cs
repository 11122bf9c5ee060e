/*
 * Sends a create-poll request for a chatroom in a square and turns the reply into SquareApiManager
 * events. The square id, chatroom id and title are kept because the reply supplies only the survey
 * id, and a non-empty survey id raises the done event with all four values. An error body the base
 * parser cannot read is marked handled and returns false. It raises the maximum-count failure only
 * when the body equals one resource string.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace Presence2
{
    internal class CreatePollRequest : ApiRequestBase<ScheduledMessageRequest, CreatePollResponseEntry>
    {
        private String squareId = String.Empty;
        private String chatroomId = String.Empty;
        private String title = String.Empty;

        internal CreatePollRequest(String squareId, String chatroomId, List<String> exampleNames, String title, bool multiPollOption, bool anonymousCheckBoxOption, bool longOption)
        {
            this.squareId = squareId;
            this.chatroomId = chatroomId;
            this.title = title;

            this.Mode = RequestKind.CREATE_POLL;

            this.Request = new ScheduledMessageRequest(squareId, chatroomId, exampleNames, title, multiPollOption, anonymousCheckBoxOption, longOption);
        }

        protected override bool HandleErrorBody(string responseString, out bool bParsingPass)
        {
            bool bResult = base.HandleErrorBody(responseString, out bParsingPass);
            if (bParsingPass)
                return bResult;

            bResult = false;
            bParsingPass = true;

            if (responseString == StringResources.ReadPrefixedString(35317))
            {
                SingletonLazy<SquareApiManager>.Instance.RaiseCreatePollMaximumCountFail(this.squareId);
            }

            return bResult;
        }

        protected override bool OnResult(CreatePollResponseEntry result)
        {
            // An empty or null survey id raises nothing, yet the result still returns true.
            if (!string.IsNullOrEmpty(result.srvyId))
            {
                SingletonLazy<SquareApiManager>.Instance.RaiseCreatePollDone(this.squareId, result.srvyId, this.chatroomId, this.title);
            }
            
            return true;
        }
    }


}
