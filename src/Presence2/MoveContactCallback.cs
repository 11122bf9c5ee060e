/*
 * Moves or copies contacts between groups on the server and mirrors the change locally. The
 * constructor keeps the caller's source group but sends 0 as the source when copying. OnResult
 * picks the local update from the kept source and the copy flag. HandleErrorBody turns two known
 * error bodies into a group and contact list reload.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class MoveContactCallback : ApiRequestBase<GroupContactsRequest, BaseJsonEntry>
    {
        private long _sourceGroupId;
        private long _targetGroupId;
        private List<long> _contactIds;
        private bool _isCopy;

        internal MoveContactCallback(long sourceGroupId, long targetGroupId, IEnumerable<long> contactIds, bool isCopy)
        {
            this.Mode = RequestKind.MoveContact;
            this._sourceGroupId = sourceGroupId;
            this._targetGroupId = targetGroupId;
            // Materialised once so OnResult and HandleErrorBody can count and reuse the ids.
            this._contactIds = contactIds.ToList<long>();
            this._isCopy = isCopy;
            // Only the parameter is cleared, not _sourceGroupId. For example, source 5, target 7
            // and copy true sends (0, 7, ids), but OnResult still sees source 5 and takes the copy
            // branch.
            if ((sourceGroupId != 0L) && isCopy)
            {
                sourceGroupId = 0L;
            }
            this.Request = new GroupContactsRequest(sourceGroupId, targetGroupId, contactIds);
        }

        protected override bool OnResult(BaseJsonEntry response)
        {
            // With source 0, the contacts are only added to the target, and the manager is not
            // called.
            if (this._sourceGroupId == 0L)
            {
                GroupAndContactStore.AddContactToGroup(this._targetGroupId, this._contactIds);
            }
            else if (this._isCopy)
            {
                GroupAndContactStore.AddContactToGroup(this._targetGroupId, this._contactIds);
                SingletonLazy<SquareApiManager>.Instance.CopyContactsByIds(this._contactIds, this._sourceGroupId, this._targetGroupId, true);
            }
            else
            {
                GroupAndContactStore.MoveContactToGroup(this._sourceGroupId, this._targetGroupId, this._contactIds);
                SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.MoveContactsByIds(this._contactIds, this._sourceGroupId, this._targetGroupId, true);
            }
            return true;
        }

        protected override bool HandleErrorBody(string body, out bool handled)
        {
            // Same order as the base class: if the base handles the body, its result stands.
            bool result = base.HandleErrorBody(body, out handled);
            if (handled)
            {
                return result;
            }
            result = false;
            handled = true;
            if (body.Contains(StringResources.ReadPrefixedString(0x12513)))
            {
                // For a single contact, this error is treated as success: OnResult ignores its
                // argument, so passing null still applies the local move or copy. With several
                // contacts, the result is false and only the reload below follows.
                if (this._contactIds.Count == 1)
                {
                    result = this.OnResult(null);
                }
                else
                {
                    result = false;
                }
                AppLog.Info(StringResources.ReadPrefixedString(0x12528));
                SingletonLazy<SquareApiManager>.Instance.GetGroupAndContactList(true, false);
            }
            else if (body.Contains(StringResources.ReadPrefixedString(0x65E9)))
            {
                // This body is marked handled but still returns false, with a reload and no local
                // change.
                AppLog.Info(StringResources.ReadPrefixedString(0x125FA));
                bool requested = SingletonLazy<SquareApiManager>.Instance.GetGroupAndContactList(true, false);
            }
            else
            {
                // Neither marker matched, so the caller gets false with handled left false.
                handled = false;
            }
            return result;
        }
    }
}
