/*
 * Requests call information for a list of target user ids and publishes the resulting user id list
 * through SquareApiManager. On error it sets isIngoreToast and returns false without raising any
 * event.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Presence2
{
    internal class ChatCallListRequest : ApiRequestBase<IdListRequest3, VIVChatCallListResponseEntry>
    {
        long baseMyUserId;

        internal ChatCallListRequest(Int64 userId, IEnumerable<long> targetUserIdList)
        {
            this.Mode = RequestKind.VChatCallList;
            this.Request = new IdListRequest3(userId, targetUserIdList);
            this.baseMyUserId = userId;
        }

        protected override bool HandleErrorBody(string exceptionMessage, out bool isIngoreToast)
        {
            isIngoreToast = true;
            return false;
        }

        protected override bool OnResult(VIVChatCallListResponseEntry responseEntry)
        {
            // A 204 No Content reply carries no body, so an empty list is raised instead of
            // reading the entry; any other status reads UserIdList from the entry.
            if (StatusCode == HttpStatusCode.NoContent)
            {
                SquareApiManager.Instance.RaiseCallListDone(new List<long>());
            }
            else
            {
                SquareApiManager.Instance.RaiseCallListDone(responseEntry.UserIdList.ToList());
            }

            return base.OnResult(responseEntry);
        }
    }
}
