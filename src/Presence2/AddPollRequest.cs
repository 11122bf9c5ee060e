/*
 * Sends an add-response-poll request built from the survey fields and reports the outcome through
 * the shared SquareApiManager instance. A result raises the done event with the stored survey name
 * and the returned survey id, then defers to the base handler. An error body goes to the base
 * parser first, and only a body it could not parse is reported as a poll failure.
 */
using evlaVo.Messenger.SquareApi;
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.SquareApi.Model;

namespace Presence2
{
    internal class AddPollRequest : ApiRequestBase<ExampleSubmitRequest, AddRespPollResponseEntry>
    {
        private String srvyNm = String.Empty;
        private String srvyDesc = String.Empty;

        internal AddPollRequest(String srvyNm, String srvyDesc, String srvyId, string sportsDiaryExId, bool polAns, List<ExampleVO> lstExpmVo)
        {
            this.srvyNm = srvyNm;
            this.srvyDesc = srvyDesc;

            this.Mode = RequestKind.ADD_RESP_POLL;
            this.Request = new ExampleSubmitRequest(srvyNm, srvyDesc, srvyId, sportsDiaryExId, polAns, lstExpmVo);
        }

        protected override bool OnResult(AddRespPollResponseEntry result)
        {
            SingletonLazy<SquareApiManager>.Instance.RaiseAddRespPollDone(srvyNm, result.SrvyId);
            return base.OnResult(result);
        }

        protected override bool HandleErrorBody(string responseString, out bool bParsingPass)
        {
            bool bResult = base.HandleErrorBody(responseString, out bParsingPass);
            if (bParsingPass)
                return bResult;

            // Marking the body as parsed stops further handling; the failure event carries the
            // description and the raw response text.
            bResult = false;
            bParsingPass = true;

            SingletonLazy<SquareApiManager>.Instance.RaisePollFailed(srvyDesc, responseString);
            return bResult;
        }
    }
}
