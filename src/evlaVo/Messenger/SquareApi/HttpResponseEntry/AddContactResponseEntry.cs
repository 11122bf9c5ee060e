/*
 * Describes a contact-add response: a list of users, a blocked list of the same user type, and
 * each user's profile, organization, status and time zone fields. Every field maps to a key by its
 * DataMember name, and most also repeat the name in JsonProperty. String fields default to empty
 * and the status code defaults to Work, so keys missing from the response leave those defaults in
 * place. BlockedUser is declared as a nested contract with no members.
 */
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using Newtonsoft.Json;
    using System.Runtime.Serialization;

    [DataContract]
    internal class AddContactResponseEntry : BaseJsonEntry
    {
        /// <summary>
        /// Users has no initializer and stays null if the key is missing. BlockedList starts as an
        /// empty list, so it can be enumerated either way.
        /// </summary>
        [JsonProperty(PropertyName = "contactList")]
        [DataMember(Name = "contactList")]
        public IEnumerable<InternalUser> Users;

        /// <summary>
        /// Items here are InternalUser objects, the same type as Users, even though the key names
        /// user IDs.
        /// </summary>
        [DataMember(Name = "blockedUserIDList")]
        [JsonProperty(PropertyName = "blockedUserIDList")]
        public IEnumerable<InternalUser> BlockedList = new List<AddContactResponseEntry.InternalUser>();

        [DataContract]
        public class InternalUser
        {
            
            /// <summary>
            /// Because the class carries DataContract, Json.NET also honors DataMember names.
            /// Fields with only DataMember, such as IsExecutive, BizNumber or GMT, still bind to
            /// those keys.
            /// </summary>
            [DataMember(Name = "favorite")]
            [JsonProperty(PropertyName = "favorite")]
            public bool IsFavorite;

            [DataMember(Name = "isExecutive")]
            public bool IsExecutive;

            /// <summary>
            /// Both update times are plain longs copied from the response without conversion.
            /// </summary>
            [DataMember(Name = "profileImgUpdateMsec")]
            [JsonProperty(PropertyName = "profileImgUpdateMsec")]
            public long ProfileImgUpdateTime;

            [JsonProperty(PropertyName = "profileUpdateMsec")]
            [DataMember(Name = "profileUpdateMsec")]
            public long ProfileUpdateTime;

            [DataMember(Name = "userID")]
            [JsonProperty(PropertyName = "userID")]
            public long UserId;

            /// <summary>
            /// Presence stays a raw int; no enum mapping happens in this type.
            /// </summary>
            [JsonProperty(PropertyName = "presence")]
            [DataMember(Name = "presence")]
            public int Presence;

            [DataMember(Name = "contact")]
            [JsonProperty(PropertyName = "contact")]
            public bool IsContact;

            [DataMember(Name = "bizNumber")]
            public string BizNumber = string.Empty;

            [DataMember(Name = "companyName")]
            public string CompanyName = string.Empty;

            /// <summary>
            /// Organization and position fields come in plain and en_ pairs, each pair bound to its
            /// own key.
            /// </summary>
            [JsonProperty(PropertyName = "en_companyName")]
            [DataMember(Name = "en_companyName")]

            public string EnCompanyName = string.Empty;
            [JsonProperty(PropertyName = "compCd")]
            [DataMember(Name = "compCd")]
            public string CompanyCode = string.Empty;

            [DataMember(Name = "department")]
            public string Department = string.Empty;

            [JsonProperty(PropertyName = "en_department")]
            [DataMember(Name = "en_department")]
            public string EnDepartment = string.Empty;

            [JsonProperty(PropertyName = "deptCd")]
            [DataMember(Name = "deptCd")]
            public string DepartmentCode = string.Empty;

            [JsonProperty(PropertyName = "email")]
            [DataMember(Name = "email")]
            public string Email = string.Empty;

            [JsonProperty(PropertyName = "globalName")]
            [DataMember(Name = "globalName")]
            public string GlobalName = string.Empty;

            [JsonProperty(PropertyName = "localName")]
            [DataMember(Name = "localName")]
            public string LocalName = string.Empty;

            [DataMember(Name = "phoneNumber")]
            public string PhoneNumber = string.Empty;

            [DataMember(Name = "position")]
            public string Position = string.Empty;

            [JsonProperty(PropertyName = "en_position")]
            [DataMember(Name = "en_position")]
            public string EnPosition = string.Empty;

            [DataMember(Name = "profileImageUrl")]
            public string ProfileImageUrl = string.Empty;

            /// <summary>
            /// GMT and TimeZone are both kept as free text strings.
            /// </summary>
            [DataMember(Name = "gmt")]
            public string GMT = string.Empty;

            [DataMember(Name = "timeZone")]
            public string TimeZone = string.Empty;

            [JsonProperty(PropertyName = "statusMsg")]
            [DataMember(Name = "statusMsg")]
            public string StatusMessage = string.Empty;

            /// <summary>
            /// Work is the value left in place when the response has no userStatusCd key.
            /// </summary>
            [JsonProperty(PropertyName = "userStatusCd")]
            [DataMember(Name = "userStatusCd")]
            public UserStatusCode UserStatusCode = UserStatusCode.Work;

            /// <summary>
            /// VIP and the two code fields below are strings, not flags or enums.
            /// </summary>
            [DataMember(Name = "vip")]
            public string VIP = string.Empty;

            [DataMember(Name = "userTypeCd")]
            public string UserTypeCd = string.Empty;

            [DataMember(Name = "botProviderCd")]
            public string BotProviderCd = string.Empty;
            
        }
        /// <summary>
        /// Carries no data members, so it has nothing to serialize.
        /// </summary>
        [DataContract]
        public class BlockedUser
        {
        }
    }
}
