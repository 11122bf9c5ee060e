using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi
{
    /// <summary>
    /// One entry of a portal directory search, a user or (TYPE "ou") a group; PortalContact.Create
    /// turns it into a contact. Field names are the keys of the portal's JSON (all fields, unlike the
    /// DataContract base).
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class PortalGroupListSearchResult : BaseJsonEntry
    {
        public string TYPE = string.Empty;
        public string TITLE = string.Empty;
        public string UID = string.Empty;

        /// <summary>
        /// Member IDs of a group; null for a user.
        /// </summary>
        public List<string> MEMBERS;
        public string SUBJECT = string.Empty;
        public string PHOTOURL = string.Empty;
        public string EMAIL = string.Empty;
        public string JOB = string.Empty;
        public string GROUPNAME = string.Empty;
        public string CompName = string.Empty;
        public string DeptName = string.Empty;
    }

    /// <summary>
    /// One member of a portal group, as listed by the group detail search; it has the same fields
    /// as a list entry, so it can be passed to GetPortalContact.
    /// </summary>
    public class PortalGroupDetailSearchResult : PortalGroupListSearchResult
    {
    }
}
