// Replies of the service integration calls: service policy, drawer menu and EDM link.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Runtime.Serialization;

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

    [DataContract]
    public class SiGetPADrawerMenuResponseEntry : BaseJsonEntry
    {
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
