/*
 * Wraps the favorite device list reply as a single Devices sequence of VCDeviceEntry items.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry {
  public class VIVChatVcFavoriteListResponseEntry : BaseJsonEntry {
    [DataMember(Name = "devices")]
    public IEnumerable<VCDeviceEntry> Devices;
  }
}
