// GET of the groups and contacts; a delta request sends the sync time of the last reply. The path is
// the group path of TextRequest (create group), the key the name of the reply's sync time.
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.InfoStore;

    internal class GroupAndContactListRequest : GetRequest
    {
        internal GroupAndContactListRequest(bool isDelta)
        {
            pathSuffix = StringResources.ReadPrefixedString(73487);
            if (isDelta && !string.IsNullOrEmpty(GroupAndContactStore.syncTime))
            {
                queryParams["syncTime"] = GroupAndContactStore.syncTime;
            }
        }
    }
}
