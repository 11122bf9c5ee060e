// Contact search, profile and group order replies; their users are profile entries.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class SearchByCategoryResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "hasMore")]
        public bool HasMore;

        [DataMember(Name = "searchResultCount")]
        public int searchResultCount;

        [DataMember(Name = "searchResultList")]
        public IEnumerable<GetProfileResponseEntry> SearchResultList = new List<GetProfileResponseEntry>();
    }

    /// <summary>
    /// The keyword search reply has the shape of the login-id search reply.
    /// </summary>
    [DataContract]
    public class SearchContactResponseEntry : SearchLoginIDResponseEntry
    {
    }

    [DataContract]
    public class GetMultipleProfileResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "profileList")]
        public IEnumerable<GetProfileResponseEntry> profileList;
    }

    /// <summary>
    /// Each item carries only userID and profileUpdateMsec of a profile.
    /// </summary>
    [DataContract]
    public class GetProfileUpdateTimeResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "profileUpdateTimeList")]
        public IEnumerable<GetProfileResponseEntry> profileUpdateTimeList;
    }

    [DataContract]
    public class ModifyGroupOrderResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "groupList")]
        public IEnumerable<GroupOrderEntry> GroupList = new List<GroupOrderEntry>();

        [DataContract]
        public class GroupOrderEntry : BaseJsonEntry
        {
            [DataMember(Name = "groupID")]
            public long GroupID;

            [DataMember(Name = "groupName")]
            public string GroupName = string.Empty;

            [DataMember(Name = "order")]
            public long Order;
        }
    }
}
