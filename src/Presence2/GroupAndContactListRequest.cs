// GET of the groups and contacts; a delta request sends the sync time of the last reply. No string id
// names its path, so the path is the class name; the key is the name of the reply's sync time.
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.InfoStore;

    internal class GroupAndContactListRequest : GetRequest
    {
        internal GroupAndContactListRequest(bool isDelta)
        {
            pathSuffix = "/" + nameof(GroupAndContactListRequest);
            if (isDelta && !string.IsNullOrEmpty(GroupAndContactStore.syncTime))
            {
                queryParams["syncTime"] = GroupAndContactStore.syncTime;
            }
        }
    }
}
