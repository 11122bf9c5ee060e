/*
 * Holds the reply to a reservation update: the channel id, the start time and two flag strings,
 * plus the device ids split into those that succeeded and those that failed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry {
  public class VIVChatReserveUpdateResponseEntry : BaseJsonEntry {
    [DataMember(Name = "channelId")]
    public string ChannelId = string.Empty;

    [DataMember(Name = "immediatelyStartYn")]
    public string ImmediatelyStartYn = string.Empty;

    [DataMember(Name = "startTime")]
    public long StartTime;

    /// <summary>
    /// Either list stays null, not empty, when its key is absent.
    /// </summary>
    [DataMember(Name = "successVcDeviceIdList")]
    public IEnumerable<long> SuccessVcDeviceIdList;

    [DataMember(Name = "failedVcDeviceIdList")]
    public IEnumerable<long> FailedVcDeviceIdList;

    [DataMember(Name = "reserveYn")]
    public string ReserveYn = string.Empty;
  }
}
