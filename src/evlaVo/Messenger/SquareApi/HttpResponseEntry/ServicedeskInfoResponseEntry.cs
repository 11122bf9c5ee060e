// Service desk list reply. No member of an item is read by the library: each keeps what the
// server sent in Fields.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    [DataContract]
    public class ServicedeskInfoResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "servicedesk")]
        public IEnumerable<ServicedeskEntry> Servicedesk = new List<ServicedeskEntry>();
    }

    [DataContract]
    public class ServicedeskEntry : BaseJsonEntry
    {
        [JsonExtensionData]
        public IDictionary<string, JToken> Fields = new Dictionary<string, JToken>();
    }
}
