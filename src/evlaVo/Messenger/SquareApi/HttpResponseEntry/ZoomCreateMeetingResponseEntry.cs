/*
 * Keeps the two links returned when a meeting is created: one to join the meeting and one to start
 * it.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry {
  [DataContract]
  public class ZoomCreateMeetingResponseEntry : BaseJsonEntry {
    [DataMember(Name = "join_url")]
    public string Join_url = string.Empty;

    [DataMember(Name = "start_url")]
    public string Start_url = string.Empty;
  }
}
