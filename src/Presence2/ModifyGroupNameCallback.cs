/*
 * Renames a group on the server and, once the call succeeds, applies the same rename to the local
 * GroupAndContactStore.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;

    internal class ModifyGroupNameCallback : ApiRequestBase<FormattedUrlRequest, BaseJsonEntry>
    {
        private long _groupId;
        private string _groupName;

        internal ModifyGroupNameCallback(long groupId, string groupName)
        {
            this.Mode = RequestKind.ModifyGroupName;
            this.Request = new FormattedUrlRequest(groupId, groupName);
            this._groupId = groupId;
            this._groupName = groupName;
        }

        protected override bool OnResult(BaseJsonEntry response)
        {
            // The response carries no group data, so the store receives the id and name that the
            // constructor saved.
            GroupAndContactStore.ModifyGroupName(this._groupId, this._groupName);
            return true;
        }
    }
}
