namespace evlaVo.Messenger.SquareApi.HttpApis
{
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using Presence2;

    /// <summary>
    /// Fetches the group and contact list, all of it or only the changes, into
    /// GroupAndContactStore. Execute makes a single attempt.
    /// </summary>
    internal class GetGroupAndContactListHttpApi : StoreBackedRequest<GroupAndContactListRequest, GetGroupAndContactListResponseEntry, GroupAndContactStore>
    {
        internal GetGroupAndContactListHttpApi(bool isDelta)
        {
            Mode = RequestKind.GetGroupAndContactList;
            Request = new GroupAndContactListRequest(isDelta);
        }

        internal bool Execute()
        {
            MaxRetries = 1;
            return ExecuteWithRetry();
        }
    }
}
