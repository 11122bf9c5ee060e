/*
 * Declares the contract for a conference, in three parts. Its events cover messages, reads,
 * recalls, participant changes, titles, unread counts and video chat. Its room state includes
 * last-message details, participants, owner and unread counts. Its operations invite, remove,
 * send, recall, acknowledge, change the owner and title, leave or destroy, download files, and
 * read cached or server messages. Title, owner and last-message fields are read-only, while
 * OriginTitle, Nickname and IsUseAlarm can also be set.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Entity;

namespace evlaVo.Messenger.SquareApi.Model
{
    public interface IConference
    {
        #region Events

        event ForwardUnreadMessageReceivedEventHandler ForwardUnreadMessageReceived;
        event InstantMessageReadAckEventHandler InstantMessageReadAcked;
        event ReceiveImMessageDoneEventHandler InstantMessageReceived;
        event LeaveConferenceDoneEventHandler LeaveConferenceDone;
        event OwnerChangedEventHandler OwnerChanged;
        /// <summary>
        /// ParticipantComposing and ParticipantIdle share one delegate type, so one handler can be
        /// attached to both, and the event it was attached to tells the two apart.
        /// </summary>
        event ParticipantInputStateEventHandler ParticipantComposing;
        event ParticipantInputStateEventHandler ParticipantIdle;
        event ConferenceParticipantAddedEventHandler ParticipantAdded;
        event ConferenceParticipantInvitedEventHandler ParticipantInvited;
        event ConferenceParticipantRemovedEventHandler ParticipantRemoved;
        event ConferenceParticipantExpelledEventHandler ParticipantExpelled;
        event ConferenceInviteFailedEventHandler InviteFailed;
        event ReadAckDoneEventHandler ReadAckDone;
        /// <summary>
        /// RecallMessageDone and ReceivedMessageRecalled also share a delegate type; subscribers
        /// tell them apart only by which event they attached to.
        /// </summary>
        event RecallMessageEventHandler RecallMessageDone;
        event RecallMessageEventHandler ReceivedMessageRecalled;
        event SendImMessageInitiatedEventHandler SendImMessageInitiated;
        event SendConferenceMessageDoneEventHandler SendImMessageDone;
        
        event TitleUpdatedEventHandler TitleUpdated;
        event NotificationChangedEventHandler NotificationChanged;
        event UnreadCountChangedEventHandler UnreadCountChanged;
        event OpenGraphEventHandler OpenGraphUpdated;
        event SendEdmLinkFailedEventHandler SendEdmLinkFailed;
        event VChatStatusUpdateEventHandler VChatStatusUpdated;
        event VChatStartEventHandler VChatStart;
        event VChatCancelEventHandler VChatCancel;
        event VChatEndEventHandler VChatEnd;
        /// <summary>
        /// Declared as plain EventHandler, so subscribers receive no data beyond the sender and
        /// EventArgs; VChatVCStatusUpdated below is the same.
        /// </summary>
        event EventHandler VChatEnterMirrorDevice;
        event VChatRejectEventHandler VChatReject;
        event EventHandler VChatVCStatusUpdated;
        event MessageReadAckChangedEventHandler MessageReadAckChanged;

        event ImportantMsgRequestDoneEventHandler ImportantMsgRequestDone;

        event ReactionEmojiChangedEventHandler ReactionEmojiChangedDone;
        #endregion

        #region Properites

        ChatType ChatRoomType { get; }
        ChatroomState ChatroomState { get; }
        bool IsOwner { get; }
        DateTime CreateTime { get; }
        string LastMessage { get; }
        string LastMessageNCustom { get; }
        DateTime LastMessageTime { get; }
        long LastMessageID { get; }
        MsgType LastMsgType { get; }
        CpaasMsgType LastCpaasMsgType { get; }
        string LastMsgMediaType { get; }
        string LastMsgUrl { get; }
        string LastMsgFileName { get; }
        bool LastMsgKeywordNoti { get; }
        string LocalConferenceID { get; }
        string ConferenceID { get; }
        List<IParticipant> Participants { get; }
        IParticipant LocalParticipant { get; }
        bool IsEscalation { get; }
        string OriginalConversationID { get; }
        string Title { get; }
        string OriginTitle { get; set; }
        string Nickname { get; set; }
        IParticipant Owner { get; }
        bool IsUseAlarm { get; set; }
        int UnreadCount { get; }
        int UnreadMentionCount { get; }
        VChatJoinStatus VChatJoinStatus { get; }
        bool IsVChatExist { get; }

        #endregion

        #region Basic Interface

        /// <summary>
        /// Returns a TcpResultCode rather than a bool, so callers get a result code to check.
        /// </summary>
        TcpResultCode AllowChat(bool needMemberList);

        /// <summary>
        /// Takes invitees as URI strings and bots as numeric ids in separate arrays, plus an int
        /// code, a video-chat channel id and an enumerable of long ids.
        /// </summary>
        void Invite(string[] inviteeUri, long[] botId, int msgBeforeInviteCode, string vchatChannelId, IEnumerable<long> acCallList);
        /// <summary>
        /// Removal takes IContact objects, whereas CanRemoveParticipant checks a single participant
        /// by URI string.
        /// </summary>
        void Remove(IEnumerable<IContact> removedUri);

        void ChangeTitle(string newTitle, string newMyNickname);

        void Close();

        FileDownloader DownloadFile(string url, string fileName, long size, string downloadPath, bool isThumbnail);

        void LeaveConference();
        void DestroyConference();
        
        /// <summary>
        /// Both overloads return a long. A call with four arguments matches only this one, since
        /// the other requires reservedTime. With a fifth argument, a List&lt;long&gt; selects this
        /// overload and a long selects the reserved-time one.
        /// </summary>
        long SendImMessage(string msg, MessageType msgType, long msgId, long botUserId, List<long> mentionList = null, string additionalTxt = "");
        long SendImMessage(string msg, MessageType msgType, long msgId, long botUserId, long reservedTime, List<long> mentionList = null);

        /// <summary>
        /// Calling Accept() with no argument passes isAccept as true.
        /// </summary>
        void Accept(bool isAccept = true);
        void Reject(RejectOrTerminateReason reason);
        void SendComposingState();
        void SendIdleState();
        bool CanRemoveParticipant(string removedParticipantUri);
        void ChangeOwner(IParticipant newOwner);
        void RecallMessage(long msgID);
        void RecallReserveMessage(long msgID);
        void ReadAck(long msgID);

        /// <summary>
        /// Both sync checks take a DateTime criteria and return a bool; the cached-message getters
        /// below take the same criteria, with an overload that adds a limit.
        /// </summary>
        bool NeedMessageSync(DateTime criteria);
        bool HasMoreMessage(DateTime criteria);

        ISquareMessage GetLastReceivedMessage();
        ISquareMessage GetLastWelcomeMessage();
        List<ISquareMessage> GetCachedMessages(DateTime criteria);
        List<ISquareMessage> GetCachedMessages(DateTime criteria, int limit);

        /// <summary>
        /// Message ID별 Download Path를 구한다
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        string GetDownloadFilePath(string fileName);
        /// <summary>
        /// 해당 메시지를 삭제한다
        /// </summary>
        /// <param name="msgID"></param>
        void DeleteMessage(long msgID);

        /// <summary>
        /// 서버에서 메시지를 싱크한다
        /// </summary>
        /// <param name="startTimestamp"></param>
        /// <param name="count"></param>
        evlaVo.Messenger.SquareApi.InfoStore.MessageSyncEntry GetLastSyncMessage();
        /// <summary>
        /// Returns void, so the call itself yields no messages to the caller; it takes a start
        /// timestamp and a count.
        /// </summary>
        void GetMessageFromServer(DateTime startTimestamp, int count);

        ISquareMessage GetMessageById(long msgID);

        void RemoveFromLocalDB();
        /// <summary>
        /// vchat status update
        /// </summary>
        /// <param name="status"></param>
        void UpdateVChatStatus(VChatJoinStatus status);
        #endregion

    }
}
