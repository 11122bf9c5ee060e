// Presence polling reply: one state per user.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.Enumeration;

    [DataContract]
    public class PresenceGetByUserIdResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "pList")]
        public IEnumerable<PresenceResponseEntry> pList;
    }

    /// <summary>
    /// TcpConn is settable: the handler corrects a stale own state before applying it.
    /// </summary>
    [DataContract]
    public class PresenceResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "userID")]
        public long userID;

        [DataMember(Name = "tcpConn")]
        public SquarePresenceTcpConn TcpConn;

        [DataMember(Name = "mobileInstall")]
        public SquarePresenceMobile MobileInstall;

        [DataMember(Name = "presence")]
        public SquarePresenceState Presence;

        [DataMember(Name = "remoteState")]
        public SquareRemoteState RemoteState;
    }
}
