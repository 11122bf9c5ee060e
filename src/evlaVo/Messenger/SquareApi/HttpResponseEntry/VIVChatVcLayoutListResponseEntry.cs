/*
 * Holds a layout reply made of a layout id and a list of panes, each a PaneInfoEntry with an index
 * and a type. Both pane fields are strings, so the index arrives as text rather than a number, and
 * paneList is null when its key is absent.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry {
  public class VIVChatVcLayoutListResponseEntry : BaseJsonEntry {
    [JsonProperty("paneList")]
    [DataMember(Name = "paneList")]
    public IEnumerable<PaneInfoEntry> paneList;

    [DataMember(Name = "deviceLayoutId")]
    [JsonProperty("deviceLayoutId")]
    public string deviceLayoutId = string.Empty;
  }

  [DataContract]
  public class PaneInfoEntry : BaseJsonEntry {
    [DataMember(Name = "index")]
    [JsonProperty("index")]
    public string index = string.Empty;

    [JsonProperty("type")]
    [DataMember(Name = "type")]
    public string type = string.Empty;
  }
}
