/*
 * Sends a request to change which contacts belong to a group, given a group id and a list of
 * contact ids.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using System.Collections.Generic;

    /// <summary>
    /// No result or error handling is overridden here; both come from StoreBackedRequest, typed
    /// with ModifyGroupMemberStore.
    /// </summary>
    internal class ModifyGroupMemberCallback : StoreBackedRequest<IdAndListRequest, ModifyGroupMemberResponseEntry, ModifyGroupMemberStore>
    {
        internal ModifyGroupMemberCallback(long groupId, IEnumerable<long> contactIds)
        {
            this.Mode = RequestKind.ModifyGroupMember;
            this.Request = new IdAndListRequest(groupId, contactIds);
        }
    }
}
