using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using Presence2;

namespace evlaVo.Messenger.SquareApi.Event
{
    // Event data of the chat room (Session) events. The concrete Session is taken and exposed
    // through its ISession interface.

    public class EndImSessionEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        internal EndImSessionEventHandlerArgs(Session imSession, ResultCode reason, bool success)
            : base(success)
        {
            ImSession = imSession;
            Reason = reason;
        }

        internal EndImSessionEventHandlerArgs(Session imSession, int statusCode, string statusMessage, bool success)
            : base(success)
        {
            ImSession = imSession;
            StatusCode = statusCode;
            StatusMessage = statusMessage;
        }

        public ISession ImSession { get; private set; }
        internal ResultCode Reason { get; private set; }
        public int StatusCode { get; private set; }
        public string StatusMessage { get; private set; }
    }

    public class IncomingImSessionEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        internal IncomingImSessionEventHandlerArgs(string remoteUri, Session imSession, bool success)
            : base(success)
        {
            RemoteUri = remoteUri;
            ImSession = imSession;
        }

        public string RemoteUri { get; private set; }
        public ISession ImSession { get; private set; }
    }

    public class IncomingConferenceInviteEventHandlerArgs : EventArgs
    {
        internal IncomingConferenceInviteEventHandlerArgs(Session conference, IParticipant inviter)
        {
            Conference = conference;
            Inviter = inviter;
        }

        public IConference Conference { get; private set; }
        public IParticipant Inviter { get; private set; }
    }

    /// <summary>
    /// Built either from a whole ForwardUnreadMessage page (manager event: Entries) or from one of
    /// its inbox entries (session event: Entry, Sender, NeedAck). NeedAck is true while the
    /// message has not been acked yet.
    /// </summary>
    public class ForwardUnreadMessageEventArgs : EventArgs
    {
        internal ForwardUnreadMessageEventArgs(ForwardUnreadMessage msg)
        {
            RequestId = msg.RequestId;
            Entries = msg.InboxEntriesList;
        }

        internal ForwardUnreadMessageEventArgs(InboxEntry entry, IParticipant sender, bool needAck)
        {
            ChatroomId = entry.ChatroomId;
            Entry = entry;
            Sender = sender;
            NeedAck = needAck;
        }

        internal long RequestId { get; private set; }
        public IList<InboxEntry> Entries { get; private set; }
        public long ChatroomId { get; private set; }
        public InboxEntry Entry { get; private set; }
        public IParticipant Sender { get; private set; }
        public bool NeedAck { get; private set; }
    }

    public class NotiUpdatedEventHandlerArgs : EventArgs
    {
        internal NotiUpdatedEventHandlerArgs(Session session, string notiMsg, string notiMsgTrans, Contact changer, long regTime)
        {
            Session = session;
            NotiMsg = notiMsg;
            NotiMsgTrans = notiMsgTrans;
            Changer = changer;
            RegTime = regTime;
        }

        public ISession Session { get; private set; }
        public string NotiMsg { get; private set; }
        public string NotiMsgTrans { get; private set; }
        public IContact Changer { get; private set; }
        public long RegTime { get; private set; }
    }

    public class TitleUpdatedEventHandlerArgs : AsyncResultEventHandlerArgs
    {
        internal TitleUpdatedEventHandlerArgs(Session session, string title, Contact changer, bool success)
            : base(success)
        {
            Session = session;
            Title = title;
            Changer = changer;
        }

        public ISession Session { get; private set; }
        public string Title { get; private set; }
        public IContact Changer { get; private set; }
    }

    public class ProfileUpdatedEventHandlerArgs : EventArgs
    {
        internal ProfileUpdatedEventHandlerArgs(Session session, string profileColor, string profileIcon, string profileText)
        {
            Session = session;
            ProfileColor = profileColor;
            ProfileIcon = profileIcon;
            ProfileText = profileText;
        }

        public ISession Session { get; private set; }
        public string ProfileColor { get; private set; }
        public string ProfileIcon { get; private set; }
        public string ProfileText { get; private set; }
    }

    public class LastMessageUpdatedEventHandlerArgs : EventArgs
    {
        internal LastMessageUpdatedEventHandlerArgs(Session session, MsgType msgType, string mediaType, string body, string url,
                                                    string fileName, long time, CpaasMsgType cpaasMsgType, string sender)
        {
            Session = session;
            MsgType = msgType;
            MediaType = mediaType;
            Body = body;
            Url = url;
            FileName = fileName;
            Time = time;
            CpaasMsgType = cpaasMsgType;
            Sender = sender;
        }

        public ISession Session { get; private set; }
        public MsgType MsgType { get; private set; }
        public string MediaType { get; private set; }
        public string Body { get; private set; }
        public string Url { get; private set; }
        public string FileName { get; private set; }
        public long Time { get; private set; }
        public CpaasMsgType CpaasMsgType { get; private set; }
        public string Sender { get; private set; }
    }

    public class UnreadCountChangedEventHandlerArgs : EventArgs
    {
        internal UnreadCountChangedEventHandlerArgs(Session session)
        {
            Session = session;
        }

        public ISession Session { get; private set; }
    }

    public class NotificationChangedEventHandlerArgs : EventArgs
    {
        internal NotificationChangedEventHandlerArgs(Session session)
        {
            Session = session;
        }

        public ISession Session { get; private set; }
    }

    /// <summary>
    /// AckedSet maps a chatroom ID to its ack count, as received; it is not copied.
    /// </summary>
    public class InstantMessageReadAckEventHandlerArgs : EventArgs
    {
        internal InstantMessageReadAckEventHandlerArgs(IParticipant sender, long msgId, DateTime ackTime, Dictionary<long, int> ackedSet)
        {
            Sender = sender;
            MsgId = msgId;
            AckTime = ackTime;
            AckedSet = ackedSet;
        }

        public IParticipant Sender { get; private set; }
        public long MsgId { get; private set; }
        public DateTime AckTime { get; private set; }
        public Dictionary<long, int> AckedSet { get; private set; }
    }

    public class OpenGraphEventHandlerArgs : EventArgs
    {
        internal OpenGraphEventHandlerArgs(Session session, long msgId)
        {
            Session = session;
            MsgID = msgId;
        }

        public ISession Session { get; private set; }
        public long MsgID { get; private set; }
    }

    public class SendEdmLinkFailedEventHandlerArgs : EventArgs
    {
        internal SendEdmLinkFailedEventHandlerArgs(Session session, string errorCode, string errorMsg)
        {
            Session = session;
            ErrorCode = errorCode;
            ErrorMsg = errorMsg;
        }

        public ISession Session { get; private set; }
        public string ErrorCode { get; private set; }
        public string ErrorMsg { get; private set; }
    }

    public class ChatRoomTypeChangedDoneEventArgs : AsyncResultEventHandlerArgs
    {
        internal ChatRoomTypeChangedDoneEventArgs(bool success)
            : base(success)
        {
        }
    }

    public class ReactionEmojiChangedEventHandlerArgs : EventArgs
    {
        internal ReactionEmojiChangedEventHandlerArgs(long msgId, int emojiType, bool isAdded, bool isMine, long msgKey, List<long> userIds)
        {
            MsgId = msgId;
            EmojiType = emojiType;
            IsAdded = isAdded;
            IsMine = isMine;
            MsgKey = msgKey;
            UserIds = userIds;
        }

        public long MsgId { get; private set; }
        public int EmojiType { get; private set; }
        public bool IsAdded { get; private set; }
        public bool IsMine { get; private set; }
        public long MsgKey { get; private set; }
        public List<long> UserIds { get; private set; }
    }
}
