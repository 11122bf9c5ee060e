/*
 * Holds a reservation status reply with the same fields as ChannelReserveStatusEntry, plus
 * VcAuthYn and a list of reserved devices, each read into a ReservedDeviceEntry. Devices stays
 * null when its key is absent, so callers must check it before enumerating it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry {
  public class VIVChatReserveStatusResponseEntry : BaseJsonEntry {
    [DataMember(Name = "chatroomId")]
    public long ChatroomId;

    [DataMember(Name = "channelId")]
    public string ChannelId = string.Empty;

    [DataMember(Name = "ownerUserId")]
    public long OwnerUserId;

    [DataMember(Name = "maxActorCount")]
    public int MaxActorCount;

    [DataMember(Name = "vchatStartMillisecond")]
    public long VchatStartMillisecond;

    [DataMember(Name = "vchatEndMillisecond")]
    public long VchatEndMillisecond;

    [DataMember(Name = "acAuthYn")]
    public string AcAuthYn = string.Empty;

    [DataMember(Name = "vcAuthYn")]
    public string VcAuthYn = string.Empty;

    [DataMember(Name = "alarmBeforeStartYn")]
    public string AlarmBeforeStartYn = string.Empty;

    [DataMember(Name = "acCallYn")]
    public string AcCallYn = string.Empty;

    /// <summary>
    /// Declared as IEnumerable, so Newtonsoft fills it with a list it creates itself.
    /// </summary>
    [DataMember(Name = "devices")]
    public IEnumerable<ReservedDeviceEntry> Devices;
  }

  /// <summary>
  /// One entry of Devices, pairing a numeric device id with an actor id and two device name
  /// strings.
  /// </summary>
  [DataContract]
  public class ReservedDeviceEntry : BaseJsonEntry {
    [DataMember(Name = "deviceId")]
    public int DeviceId;

    [DataMember(Name = "actorId")]
    public string ActorId = string.Empty;
    
    [DataMember(Name = "engDeviceName")]
    public string EngDeviceName = string.Empty;

    [DataMember(Name = "korDeviceName")]
    public string KorDeviceName = string.Empty;
  }
}
