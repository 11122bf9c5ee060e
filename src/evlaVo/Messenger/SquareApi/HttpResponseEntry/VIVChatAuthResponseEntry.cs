// Video chat replies: authority, call list, reservation, actor removal and the area code list.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// PrivacyAgreementUrl may hold a #{lang} placeholder that the caller fills.
    /// </summary>
    [DataContract]
    public class VIVChatAuthResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "acAuthority")]
        public bool AcAuthority;

        [DataMember(Name = "vcAuthority")]
        public bool VcAuthority;

        [DataMember(Name = "membership")]
        public bool Membership;

        [DataMember(Name = "signUpUrl")]
        public string SignUpUrl = string.Empty;

        [DataMember(Name = "privacyAgreementUrl")]
        public string PrivacyAgreementUrl = string.Empty;
    }

    [DataContract]
    public class VIVChatCallListResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "userIdList")]
        public IEnumerable<long> UserIdList = new List<long>();
    }

    /// <summary>
    /// The immediate reservation reply has the shape of the reservation update reply.
    /// </summary>
    [DataContract]
    public class VIVChatReserveResponseEntry : VIVChatReserveUpdateResponseEntry
    {
    }

    [DataContract]
    public class VIVChatReserveStatusListResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "reserveStatusList")]
        public IEnumerable<ChannelReserveStatusEntry> ReserveStatusList = new List<ChannelReserveStatusEntry>();
    }

    [DataContract]
    public class VIVChatReserveCancelResponseEntry : BaseJsonEntry
    {
    }

    [DataContract]
    public class VIVChatActorRemoveResponseEntry : BaseJsonEntry
    {
    }

    [DataContract]
    public class VIVChatAcPhoneCodeListResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "phoneCodeList")]
        public IEnumerable<PhoneCodeSet> PhoneCodeList = new List<PhoneCodeSet>();
    }

    /// <summary>
    /// No member of an area code is read here: it keeps what the server sent in Fields.
    /// </summary>
    [DataContract]
    public class PhoneCodeSet : BaseJsonEntry
    {
        [JsonExtensionData]
        public IDictionary<string, JToken> Fields = new Dictionary<string, JToken>();
    }
}
