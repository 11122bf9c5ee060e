/*
 * Holds a reservation record for a chatroom's channel: identifiers, owner, actor limit, a start
 * and an end held as long millisecond values, and three flag strings. String fields start empty,
 * so an absent key leaves "" rather than null; number fields whose key is absent read as 0.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry {
  [DataContract]
  public class ChannelReserveStatusEntry : BaseJsonEntry {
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

    [DataMember(Name = "alarmBeforeStartYn")]
    public string AlarmBeforeStartYn = string.Empty;

    [DataMember(Name = "acCallYn")]
    public string AcCallYn = string.Empty;
  }
}
