// Replies of the service integration calls: service policy, drawer menu and EDM link.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    [DataContract]
    public class SiGetSlackServicePolicyResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "agreementStatus")]
        public bool AgreementStatus;

        [DataMember(Name = "policyTitle")]
        public string PolicyTitle = string.Empty;

        [DataMember(Name = "policyText")]
        public string PolicyText = string.Empty;
    }

    /// <summary>
    /// No member of the menu is read here: it keeps what the server sent in Fields.
    /// </summary>
    [DataContract]
    public class SiGetPADrawerMenuResponseEntry : BaseJsonEntry
    {
        [JsonExtensionData]
        public IDictionary<string, JToken> Fields = new Dictionary<string, JToken>();
    }

    /// <summary>
    /// Failure reply of the EDM link request, with a detail text per language.
    /// </summary>
    [DataContract]
    public class SiSendEdmLinkResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "resultCode")]
        public string ResultCode = string.Empty;

        [DataMember(Name = "data")]
        public EdmLinkData Data;

        [DataContract]
        public class EdmLinkData : BaseJsonEntry
        {
            [DataMember(Name = "detailMessage")]
            public DetailMessageEntry DetailMessage;
        }

        [DataContract]
        public class DetailMessageEntry : BaseJsonEntry
        {
            [DataMember(Name = "detailMessageKo")]
            public string DetailMessageKo = string.Empty;

            [DataMember(Name = "detailMessageEn")]
            public string DetailMessageEn = string.Empty;

            [DataMember(Name = "detailMessageCn")]
            public string DetailMessageCn = string.Empty;
        }
    }
}
