/*
 * Reads a reply that carries only a single type string, which stays empty when the key is absent.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry {
  [DataContract]
  internal class VIVChatVcLayoutResponseEntry : BaseJsonEntry {
    [JsonProperty("type")]
    [DataMember(Name = "type")]
    public string type = string.Empty;
  }
}
