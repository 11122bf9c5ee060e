/*
 * Declares a chat participant: URI, user and target user ids, local and owner flags, its session
 * and contact, role, and client version and type, with message-received and typing-state events.
 */
using System;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;

namespace evlaVo.Messenger.SquareApi.Model
{
    /// <summary>
    /// IEquatable&lt;IParticipant&gt; gives participants a typed Equals for comparing one
    /// participant with another.
    /// </summary>
    public interface IParticipant : IDisposable, IEquatable<IParticipant>
    {
        #region Events

        event ReceiveImMessageDoneEventHandler ReceiveImMessageDone;
        event ParticipantInputStateEventHandler Composing;
        event ParticipantInputStateEventHandler Idle;

        #endregion
        #region Properites

        string Uri { get; }
        long UserID { get; }
        long TargetUserID { get; }
        bool IsLocal { get; }
        bool IsOwner { get; }
        ISession Session { get; }
        IContact Contact { get; }
        ConferenceParticipantRole Role { get; }
        string ClientVersion { get; }
        ClientType ClientType { get; }


        #endregion
    }
}
