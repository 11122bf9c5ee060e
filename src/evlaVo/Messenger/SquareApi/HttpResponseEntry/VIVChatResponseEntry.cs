/*
 * Defines the objects that JSON responses are read into for call, actor join, channel switch,
 * actor and channel status, channel creation and connected-device requests, all deriving from
 * BaseJsonEntry. Each field names its JSON key through DataMember, and some also through
 * JsonProperty. When an instance is constructed, string fields start as string.Empty and
 * collections as null. Call outcomes are modelled as one success entry plus a list of failure
 * entries. The v2 channel create result nests a channel create entry with such a call list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    #region ChatCall
    /// <summary>
    /// Outcome of a call request. "success" groups the reached targets into id lists, while "fail"
    /// holds one entry per failed target, each with its own code and message.
    /// </summary>
    public class VIVChatCallResponseEntry : BaseJsonEntry 
    {
        [JsonProperty("success")]
        [DataMember(Name = "success")]
        public VIVChatCallSuccessEntry success;

        [JsonProperty("fail")]
        [DataMember(Name = "fail")]
        public IEnumerable<VIVChatCallFailEntry> fail;
    }


    /// <summary>
    /// Reached targets are kept as two independent lists: user ids as long and VC device ids as
    /// int.
    /// </summary>
    [DataContract]
    public class VIVChatCallSuccessEntry : BaseJsonEntry
    { 
        [DataMember(Name = "userIdList")]
        public IEnumerable<long> userIdList;
        [DataMember(Name = "vcDeviceIdList")]
        public IEnumerable<int> vcDeviceIdList;
    }


    /// <summary>
    /// One failed target, carrying a user id, a VC device id and a call number, plus the server's
    /// code and msg, which default to empty strings.
    /// </summary>
    [DataContract]
    public class VIVChatCallFailEntry : BaseJsonEntry
    {
        [DataMember(Name = "userId")]
        public long userId;
        /// <summary>
        /// vcDeviceId is an int, while VCConnectedDeviceEntry and VCDeviceEntry hold deviceId as a
        /// string, so matching them needs a conversion.
        /// </summary>
        [DataMember(Name = "vcDeviceId")]
        public int vcDeviceId;
        [DataMember(Name = "callNumber")]
        public string callNumber;
        [DataMember(Name = "code")]
        public string code = string.Empty;
        [DataMember(Name = "msg")]
        public string msg = string.Empty;
    }

    #endregion ChatCall

    /// <summary>
    /// Azure 의 ActorJoin REST 요청에 대한 결과를 담기 위한 Entry
    /// </summary>
    public class VIVChatActorJoinResponseEntry : BaseJsonEntry 
    {
        /// <summary>
        /// Front manager endpoints arrive as separate private and public lists, each item holding a
        /// port, a connection type and an IP.
        /// </summary>
        [DataMember(Name = "privateFrontManagerList")]
        public IEnumerable<PrivateFrontManager> PrivateFrontManagerList;
        [DataMember(Name = "publicFrontManagerList")]
        public IEnumerable<PublicFrontManager> PublicFrontManagerList;
        [DataMember(Name = "actorId")]
        public string ActorId = string.Empty;
        [DataMember(Name = "channelId")]
        public string ChannelId = string.Empty;
        [DataMember(Name = "frontManagerAuthKey")]
        public string FrontManagerAuthKey = string.Empty;
        [DataMember(Name = "joinAuthOtp")]
        public string JoinAuthOtp = string.Empty;
        [DataMember(Name = "serviceId")]
        public string ServiceId = string.Empty;
        /// <summary>
        /// encryptYn and VcAuthYn stay as raw strings rather than bool, so interpreting the flag is
        /// left to the code that reads this entry.
        /// </summary>
        [DataMember(Name = "encryptYn")]
        public string encryptYn = string.Empty;
        [DataMember(Name = "vcAuthYn")]
        public string VcAuthYn = string.Empty;

        /// <summary>
        /// PrivateFrontManager and PublicFrontManager are nested here, so they are distinct types
        /// from the same-named classes in VIVChatChannelCreateResponseEntry even though their
        /// fields match. A value of one cannot be assigned to the other.
        /// </summary>
        public class PrivateFrontManager
        {
            [DataMember(Name = "port")]
            public int Port;          
            [DataMember(Name = "connectionType")]
            public string ConnectionType = string.Empty;    
            [DataMember(Name = "ip")]
            public string Ip = string.Empty;
        }
        public class PublicFrontManager
        {
            [DataMember(Name = "port")]
            public int Port;          
            [DataMember(Name = "connectionType")]
            public string ConnectionType = string.Empty;    
            [DataMember(Name = "ip")]
            public string Ip = string.Empty;
        }
    }

    /// <summary>
    /// 통화중에 채널스위칭 결과를 담기 위한 Entry
    /// </summary>
    public class VIVChatChannelSwitchResponseEntry : VIVChatActorJoinResponseEntry
    {

    }



    /// <summary>
    /// Azure 의 ActorStatusList REST 요청에 대한 결과를 담기 위한 Entry
    /// </summary>
    public class VIVChatActorStatusListResponseEntry : BaseJsonEntry 
    {
        /// <summary>
        /// Actors listed for the ChannelId returned alongside them.
        /// </summary>
        [DataMember(Name = "actorList")]
        public IEnumerable<Actor> ActorList;
        [DataMember(Name = "channelId")]
        public string ChannelId = string.Empty;

        public class Actor
        {
            [DataMember(Name = "status")]
            public int Status;
            /// <summary>
            /// JoinUtms is a numeric time value, whereas the single-actor status entry carries
            /// StartTime and EndTime as strings.
            /// </summary>
            [DataMember(Name = "joinUtms")]
            public long JoinUtms;
            [DataMember(Name = "actorId")]
            public string ActorId = string.Empty;
           
        }
    }
    /// <summary>
    /// Azure 의 /Actor/{ActorId}/Status REST 요청에 대한 결과를 담기 위한 Entry 
    /// </summary>
    public class VIVChatActorStatusResponseEntry : BaseJsonEntry 
    {
        /// <summary>
        /// Several fields here keep lower camel case names (connectCount, connectionType,
        /// connectionIp, deviceType) while the others are Pascal case, so readers must use them
        /// exactly as declared.
        /// </summary>
        [DataMember(Name = "connectCount")]
        public int connectCount;
        [DataMember(Name = "status")]
        public int Status;
        [DataMember(Name = "sessionId")]
        public int SessionId;
        [DataMember(Name = "featureCode")]
        public int FeatureCode; 
        [DataMember(Name = "serviceId")]
        public string ServiceId = string.Empty;
        [DataMember(Name = "channelId")]
        public string ChannelId = string.Empty;
        [DataMember(Name = "actorId")]
        public string ActorId = string.Empty;
        /// <summary>
        /// StartTime and EndTime are kept as strings and are empty until set, so they need parsing
        /// before any time arithmetic.
        /// </summary>
        [DataMember(Name = "startTime")]
        public string StartTime = string.Empty;
        [DataMember(Name = "endTime")]
        public string EndTime = string.Empty;
        [DataMember(Name = "connectionType")]
        public string connectionType= string.Empty;
        [DataMember(Name = "connectionIp")]
        public string connectionIp = string.Empty;
        [DataMember(Name = "deviceType")]
        public string deviceType = string.Empty;


    }

    /// <summary>
    /// Azure 의 ChannelCreate REST 요청에 대한 결과를 담기 위한 Entry
    /// </summary>
    public class VIVChatChannelCreateResponseEntry : BaseJsonEntry 
    {
        /// <summary>
        /// Same fields as VIVChatActorJoinResponseEntry, but declared again instead of inherited,
        /// so any change to this shape has to be made in both classes.
        /// </summary>
        [DataMember(Name = "privateFrontManagerList")]
        public IEnumerable<PrivateFrontManager> PrivateFrontManagerList;
        [DataMember(Name = "publicFrontManagerList")]
        public IEnumerable<PublicFrontManager> PublicFrontManagerList;
        [DataMember(Name = "actorId")]
        public string ActorId = string.Empty;
        [DataMember(Name = "channelId")]
        public string ChannelId = string.Empty;
        [DataMember(Name = "frontManagerAuthKey")]
        public string FrontManagerAuthKey = string.Empty;
        [DataMember(Name = "joinAuthOtp")]
        public string JoinAuthOtp = string.Empty;
        [DataMember(Name = "serviceId")]
        public string ServiceId = string.Empty;
        [DataMember(Name = "encryptYn")]
        public string encryptYn = string.Empty;
        [DataMember(Name = "vcAuthYn")]
        public string VcAuthYn = string.Empty;

        public class PrivateFrontManager
        {
            [DataMember(Name = "port")]
            public int Port;           
            [DataMember(Name = "connectionType")]
            public string ConnectionType = string.Empty;    
            [DataMember(Name = "ip")]
            public string Ip = string.Empty;
        }
        public class PublicFrontManager
        {
            [DataMember(Name = "port")]
            public int Port;         
            [DataMember(Name = "connectionType")]
            public string ConnectionType = string.Empty;    
            [DataMember(Name = "ip")]
            public string Ip = string.Empty;
        }
    }
    /// <summary>
    /// Azure 의 /Channel/{ChannelId}/Status REST 요청에 대한 결과를 담기 위한 Entry
    /// </summary>
    public class VIVChatChannelStatusResponseEntry : BaseJsonEntry 
    {        
        /// <summary>
        /// Describes a channel rather than an actor: an integer feature code and actor limit,
        /// string create and close times, and the raw VC auth flag.
        /// </summary>
        [DataMember(Name = "featureCode")]
        public int FeatureCode;
        [DataMember(Name = "maxActorCount")]
        public int MaxActorCount;
        [DataMember(Name = "channelId")]
        public string ChannelId = string.Empty;
        [DataMember(Name = "createTime")]
        public string CreateTime = string.Empty;
        [DataMember(Name = "closeTime")]
        public string CloseTime = string.Empty;
        [DataMember(Name = "serviceId")]
        public string ServiceId = string.Empty;
        [DataMember(Name = "vcAuthYn")]
        public string VcAuthYn = string.Empty;
    }

    /// <summary>
    /// Azure 의 ChannelCreate REST 요청에 대한 결과를 담기 위한 Entry
    /// </summary>
    public class VIVChatV2ChannelCreateResponseEntry : BaseJsonEntry
    {
        /// <summary>
        /// Wraps a full channel create result under "response", together with the per-user call
        /// outcomes under "callList".
        /// </summary>
        [JsonProperty("response")]
        [DataMember(Name = "response")]
        public VIVChatChannelCreateResponseEntry response;

        [JsonProperty("callList")]
        [DataMember(Name = "callList")]
        public VIVChatCallListInfoEntry callList;
    }


    /// <summary>
    /// Same success/fail split as VIVChatCallResponseEntry, but with user ids only: no VC device
    /// ids or call numbers.
    /// </summary>
    [DataContract]
    public class VIVChatCallListInfoEntry : BaseJsonEntry
    {
        [JsonProperty("success")]
        [DataMember(Name = "success")]
        public VIVChatCreateCallSuccessEntry success;

        [JsonProperty("fail")]
        [DataMember(Name = "fail")]
        public IEnumerable<VIVChatCreateCallFailEntry> fail;
    }

    [DataContract]
    public class VIVChatCreateCallSuccessEntry : BaseJsonEntry
    {
        [DataMember(Name = "userIdList")]
        public IEnumerable<long> userIdList;
    }

    /// <summary>
    /// One failed user, with the server's code and msg, both empty by default.
    /// </summary>
    [DataContract]
    public class VIVChatCreateCallFailEntry : BaseJsonEntry
    {
        [DataMember(Name = "userId")]
        public long userId;

        [DataMember(Name = "code")]
        public string code = string.Empty;
        [DataMember(Name = "msg")]
        public string msg = string.Empty;
    }


    /// <summary>
    /// Azure 의 VCConnectedDeviceList REST 요청에 대한 결과를 담기 위한 Entry
    /// </summary>
    public class VIVChatVcConnectListResponseEntry : BaseJsonEntry 
    {
        [DataMember(Name = "devices")]
        public IEnumerable<VCConnectedDeviceEntry> Devices;

    }

    /// <summary>
    /// DeviceId is a string here but an int in DeviceInfoEntry of the VC tree response. The fields
    /// match VCDeviceEntry in the SquareApi namespace, yet the two are separate types.
    /// </summary>
    [DataContract]
    public class VCConnectedDeviceEntry : BaseJsonEntry 
    {
        [DataMember(Name = "status")]
        public int Status;
        [DataMember(Name = "actorId")]
        public string ActorId = string.Empty;
        [DataMember(Name = "deviceId")]
        public string DeviceId = string.Empty;
        [DataMember(Name = "engDeviceName")]
        public string EngDeviceName = string.Empty;
        [DataMember(Name = "korDeviceName")]
        public string KorDeviceName = string.Empty;
    }
}
