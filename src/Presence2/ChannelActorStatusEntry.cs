/*
 * Describes one JSON document about a channel's state and the actors in it, for reading with
 * Newtonsoft.Json. The outer entry carries the owner and the channel type, and nests a
 * ChannelDetail and an ActorListDetail. The actor list holds ActorDetail items. Fields whose JSON
 * key differs from their own name carry a JsonProperty attribute so that Newtonsoft maps them to
 * that key.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace Presence2 {
  internal class ChannelActorStatusEntry : BaseJsonEntry {
    [DataMember(Name = "ownerUserId")]
    public long OwnerUserId;

    [DataMember(Name = "channelType")]
    public string ChannelType = string.Empty;

    [JsonProperty("channelStatus")]
    [DataMember(Name = "channelStatus")]
    public ChannelDetail ChannelInfo;

    [JsonProperty("actorStatus")]
    [DataMember(Name = "actorStatus")]
    public ActorListDetail ActorInfo;
    

    public class ChannelDetail {
      [DataMember(Name = "channelId")]
      public string ChannelId = string.Empty;

      [DataMember(Name = "createTime")]
      public string CreateTime = string.Empty;

      [DataMember(Name = "closeTime")]
      public string CloseTime = string.Empty;

      [DataMember(Name = "serviceId")]
      public string ServiceId = string.Empty;

      /// <summary>
      /// Nullable, so an absent or null value stays null instead of reading as 0; the same holds
      /// for MaxActorCount and Status.
      /// </summary>
      [DataMember(Name = "featureCode")]
      public int? FeatureCode = null;

      [DataMember(Name = "maxActorCount")]
      public int? MaxActorCount = null;

      [DataMember(Name = "reserveYn")]
      public string ReserveYn = string.Empty;

      [DataMember(Name = "vcAuthYn")]
      public string VcAuthYn = string.Empty;
    }

    public class ActorListDetail {
      [DataMember(Name = "actorList")]
      public IEnumerable<ActorDetail> ActorList;

      [DataMember(Name = "channelId")]
      public string ChannelId = string.Empty;
    }

    public class ActorDetail {
      /// <summary>
      /// StringEnumConverter makes the actor type be written as the enum member's name rather than
      /// its number.
      /// </summary>
      [JsonConverter(typeof(StringEnumConverter))]
      [DataMember(Name = "actorType")]
      public ActorType ActorType;

      [DataMember(Name = "actorId")]
      public string ActorId = string.Empty;

      [DataMember(Name = "callNumber")]
      public string CallNumber = string.Empty;

      [DataMember(Name = "status")]
      public int? Status;

      /// <summary>
      /// Starts at 0, so a missing key leaves 0, while an explicit JSON null makes it null.
      /// </summary>
      [DataMember(Name = "joinUtms")]
      public long? JoinUtms = 0;

    }
  }
}
