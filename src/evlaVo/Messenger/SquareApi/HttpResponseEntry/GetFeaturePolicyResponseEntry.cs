// Feature policy reply: code and policy pairs, usually encrypted base64 text.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetFeaturePolicyResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "feature")]
        public IEnumerable<FeaturePolicyEntry> Feature = new List<FeaturePolicyEntry>();

        [DataContract]
        public class FeaturePolicyEntry : BaseJsonEntry
        {
            [DataMember(Name = "code")]
            public string Code = string.Empty;

            [DataMember(Name = "policy")]
            public string Policy = string.Empty;
        }
    }
}
