/*
 * Declares the contract for a chat session. Its events cover sending, receiving, read acks,
 * recalls, typing, titles, profiles, notices, unread counts, video chat and room-type changes. Its
 * room state includes last-message details, local, remote and owner participants, title and
 * profile-icon data, alarm and favorite flags, and unread and reserved-message state. Its
 * operations send, accept, reject, end, leave, escalate, download files, acknowledge, search,
 * query cached or server messages, and manage announcements.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.Utility.OpenGraph;

using evlaVo.Messenger.SquareApi.InfoStore;

namespace evlaVo.Messenger.SquareApi.Model
{
    public interface ISession
    {
        #region Events

        event SendImMessageInitiatedEventHandler SendImMessageInitiated;
        event SendImMessageDoneEventHandler SendImMessageDone;
        event StartImSessionDoneEventHandler StartImSessionDone;
        event EndImSessionInitiatedEventHandler EndImSessionInitiated;
        event EndImSessionDoneEventHandler EndImSessionDone;
        event ForwardUnreadMessageReceivedEventHandler ForwardUnreadMessageReceived;
        event ReceiveImMessageDoneEventHandler InstantMessageReceived;
        event InstantMessageReadAckEventHandler InstantMessageReadAcked;
        event IncomingImSessionEventHandler IncomingSessionAccepted;
        event OwnerChangedEventHandler OwnerChanged;
        event ParticipantInputStateEventHandler ParticipantComposing;
        event ParticipantInputStateEventHandler ParticipantIdle;
        event ReadAckDoneEventHandler ReadAckDone;
        event SessionPaticipantConnectedEventHandler RemoteParticipantConnected;
        event RecallMessageEventHandler RecallMessageDone;
        event RecallMessageEventHandler ReceivedMessageRecalled;
        event LastMessageUpdatedEventHandler LastMessageUpdated;
        event TitleUpdatedEventHandler TitleUpdated;
        event ProfileUpdatedEventHandler ProfileUpdated;
        event NotiUpdatedEventHandler NotiUpdated;
        event NotificationChangedEventHandler NotificationChanged;
        event UnreadCountChangedEventHandler UnreadCountChanged;
        event OpenGraphEventHandler OpenGraphUpdated;
        event SendEdmLinkFailedEventHandler SendEdmLinkFailed;
        event VChatStatusUpdateEventHandler VChatStatusUpdated;
        event VChatStartEventHandler VChatStart;
        event VChatCancelEventHandler VChatCancel;
        event VChatEndEventHandler VChatEnd;
        event EventHandler VChatEnterMirrorDevice;
        event VChatRejectEventHandler VChatReject;
        /// <summary>
        /// VChatChange, and ChatRoomTypeChanged below, are declared here but not on IConference.
        /// </summary>
        event VChatChangeEventHandler VChatChange;
        event EventHandler VChatVCStatusUpdated;
        event ChatRoomTypeChangedEventHandler ChatRoomTypeChanged;

        event ImportantMsgRequestDoneEventHandler ImportantMsgRequestDone;

        event ReactionEmojiChangedEventHandler ReactionEmojiChangedDone;
        #endregion

        #region Properites

        /// <summary>
        /// ChatRoomType is a ChatType, separate from the SessionType Type property declared further
        /// down.
        /// </summary>
        ChatType ChatRoomType { get; }

        #region Basic Info

        ChatroomState ChatroomState { get; }
        bool IsOwner { get; }
        DateTime CreateTime { get; }
        string LastMessage { get; }
        // JO서버에 변경이 반영되지 않은 제목과 닉네임 기록 (Session이 제거되어도 남아있어야 함)
        string LastMessageNCustom { get; }
        DateTime LastMessageTime { get; }
        long LastMessageID { get; }
        MsgType LastMsgType { get; }
        CpaasMsgType LastCpaasMsgType { get; }
        string LastMsgMediaType { get; }
        string LastMsgUrl { get; }
        string LastMsgFileName { get; }
        bool LastMsgKeywordNoti { get; }
        /// <summary>
        /// CacheMsg is the one settable string among the basic-info members.
        /// </summary>
        string CacheMsg { get; set; }

        #endregion

        #region Participant Info
        List<IParticipant> Participants { get; }
        /// <summary>
        /// Adds RemoteParticipant next to LocalParticipant and Owner; IConference has no such
        /// member.
        /// </summary>
        IParticipant RemoteParticipant { get; }
        IParticipant LocalParticipant { get; }
        IParticipant Owner { get; }
        #endregion
        #region Title Info

        SessionType Type { get; }

        string ConversationID { get; }
        bool IsLimitShow { get; set; }
        
        //Title: BD에 저장된 제목
        string Title { get; }
        /// <summary>
        /// OriginTitle is settable but Nickname is read-only here, whereas IConference lets both be
        /// set.
        /// </summary>
        string OriginTitle { get; set; }
        string Nickname { get; }

        //ProfileIcon: 채팅방 아이콘(프로필) 번호
        //ProfileText: 채팅방 아이콘상의 텍스트
        //ProfileColor: 채팅방 아이콘 색상
        //ProfileTime: ProfileIcon 이나 ProfileText 가 변경된 timestamp
        //SharedProfile: 채팅방 프로필 아이곤 사용 여뷰.
        string ProfileIcon { get; }
        string ProfileText { get; }
        string ProfileColor { get; }
        long ProfileTime { get; }
        bool SharedProfile { get; }

        //IsUseAlarm: 채팅방 알림 설정 여부
        //IsFavoirte: 채팅방 즐겨찾기 여부
        bool IsUseAlarm { get; set; }
        bool IsFavorite { get; set; }
        #endregion

        int UnreadCount { get; }
        int UnreadMentionCount { get; }
        VChatJoinStatus VChatJoinStatus { get; }
        bool IsVChatExist { get; }
        bool IsRemovedByAging { get; }
        bool IsReceivingBroadcastChatroom { get; }
        /// <summary>
        /// IsGetReservedMessage is settable; GetReservedMessageCount and
        /// GetReserveMessageFromServer below are the reserved-message operations.
        /// </summary>
        bool IsGetReservedMessage { get; set; }
        #endregion


        #region Methods

        TcpResultCode AllowChat(bool needMemberList);

        /// <summary>
        /// Same overload split as the conference send: four arguments match only the mention-list
        /// overload, and a fifth argument of List&lt;long&gt; or long picks between the two.
        /// </summary>
        long SendImMessage(string msg, MessageType msgType, long msgID, long botUserId, List<long> mentionList = null, string additionalTxt = "");
        long SendImMessage(string msg, MessageType msgType, long msgID, long botUserId, long reservedTime, List<long> mentionList = null);

        void RejectIncomingSession(RejectOrTerminateReason reason);
        void AcceptIncomingSession();
        /// <summary>
        /// Calling with no argument passes RejectOrTerminateReason.NotSpecified.
        /// </summary>
        void EndImSession(RejectOrTerminateReason reason = RejectOrTerminateReason.NotSpecified);
        void ChangeOwner(IParticipant newOwner);
        void DestroyImSession();

        /// <summary>
        /// This DownloadFile overload takes an isThumbnail flag, the next one has four parameters,
        /// and the OpenGraph one returns OgFileDownloader. A call with url, name, id and path binds
        /// to the four-parameter overload, because this one requires the bool. The third parameter
        /// here is a message id, whereas IConference.DownloadFile takes a size in that position.
        /// </summary>
        FileDownloader DownloadFile(string url, string fileName, long msgID, string downloadPath, bool isThumbnail);
        FileDownloader DownloadFile(string url, string fileName, long msgID, string downloadPath);//Group emoticon
        /// <summary>
        /// Takes no message id, unlike every DownloadFile overload.
        /// </summary>
        FileDownloader DownloadEmoticonFile(string url, string fileName, string downloadPath);//emoticon 
        OgFileDownloader DownloadFile(OpenGraph og, long msgID);
        void LeaveImSession();
        void EscalateToConference(string localConferenceID, string[] invitees);

        void SendComposingState();
        void SendIdleState();
        void SubscribeTypingStatus();
        void UnsubscribeTypingStatus();
        void RecallMessage(long msgID);
        void RecallReserveMessage(long msgID);

        /// <summary>
        /// The parameterless ReadAck returns a bool, while the per-message overload returns void.
        /// </summary>
        bool ReadAck();
        void ReadAck(long msgID);
        //Store 삭제 작업도 수반됨으로 IsFirstPoll과는 명확히 구분이 되어야 하는 명명 규칙이 필요
        bool IsFirstEnter();
        bool NeedMessageSync(DateTime criteria);
        bool HasMoreMessage(DateTime criteria);

        ISquareMessage GetLastReceivedMessage();
        ISquareMessage GetLastWelcomeMessage();

        /// <summary>
        /// GetCachedMessages has six overloads: no arguments, a from-to range, a limit, a criteria,
        /// a criteria with a limit, and a criteria with a reserve criteria and separate previous
        /// and next limits. GetCachedMessages(50) binds to the int overload, while a single
        /// DateTime binds to the criteria one.
        /// </summary>
        List<ISquareMessage> GetCachedMessages();
        List<ISquareMessage> GetCachedMessages(DateTime from, DateTime to);
        void DeletePreviousWelcomeMsg();

        List<ISquareMessage> GetCachedMessages(int limit);
        /// <summary>
        /// Returns a list of messages matched against a keyword string.
        /// </summary>
        List<ISquareMessage> GetCachedTextMessagesByKeyword(string keyword);
        ISquareMessage GetPreviousMessage(DateTime baseTime);
        //보낸 메시지 가져오기
        List<ISquareMessage> GetCachedSentMessageByChatRoom();
        List<ISquareMessage> GetCachedMessages(DateTime criteria);
        List<ISquareMessage> GetCachedMessages(DateTime criteria, int limit);
        List<ISquareMessage> GetCachedMessages(DateTime criteria, DateTime criteria_reserve, int prevlimit, int nextlimit);
        /// <summary>
        /// Message ID별 Download Path를 구한다
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        string GetDownloadFilePath(string fileName);
        /// <summary>
        /// Looks up a path by message id, whereas GetDownloadFilePath takes a file name.
        /// </summary>
        string GetFilePath(long messageID);
        /// <summary>
        /// 해당 메시지를 삭제한다
        /// </summary>
        /// <param name="msgID"></param>
        void DeleteMessage(long msgID);

        int UpdateUnreadCount();

        long GetMyLastReadMsgId();

        /// <summary>
        /// All four search checks default to StringComparison.OrdinalIgnoreCase, which treats "abc"
        /// and "ABC" as equal unless the caller passes another comparison. IsContainParticipants
        /// adds two flags that default to false.
        /// </summary>
        bool IsContain(string searchString, StringComparison comparisonType = StringComparison.OrdinalIgnoreCase);
        bool IsContainLastMessage(string searchString, StringComparison comparisonType = StringComparison.OrdinalIgnoreCase);
        bool IsContainParticipants(string searchString, StringComparison comparisonType = StringComparison.OrdinalIgnoreCase, bool isViewDepartment = false, bool isGlobalName = false);
        bool IsContainTitle(string searchString, StringComparison comparisonType = StringComparison.OrdinalIgnoreCase);
        /// <summary>
        /// 서버에서 메시지를 싱크한다
        /// </summary>
        /// <param name="startTimestamp"></param>
        /// <param name="count"></param>
        evlaVo.Messenger.SquareApi.InfoStore.MessageSyncEntry GetLastSyncMessage();
        void GetMessageFromServer(DateTime startTimestamp, int count);
        /// <summary>
        /// This overload takes the start as a long instead of a DateTime, with the same count.
        /// </summary>
        void GetMessageFromServer(long startTimestamp, int count);
        void GetReserveMessageFromServer();

        ISquareMessage GetMessageById(long msgID);

        int GetReservedMessageCount();

        /// <summary>
        /// Takes a message id with a title and a content string; ISquareMessage exposes settable
        /// OpenGraphTitle and OpenGraphContent.
        /// </summary>
        void SetMessageOpenGraphInfo(long msgID, string ogTitle, string ogContent);

        void RemoveFromLocalDB();

        /// <summary>
        /// Returns a List&lt;IContact&gt;, the same type as ISquareMessage.AckedUsers.
        /// </summary>
        List<IContact> GetMessageAckedList(long msgID);

        //채팅룸공지
        void ChangeAlramStatus(bool isUseAlram);
        /// <summary>
        /// Announcement operations: add with a message and a second text, toggle visibility, fetch
        /// it as a ChatroomAnnouncementPersistanceEntry, and remove.
        /// </summary>
        void AddAnnouncement(string notiMsg, string notiMsgTrans);
        void ChangeAnnouncementVisible(bool isVisible);
        ChatroomAnnouncementPersistanceEntry GetAnnouncement();
        void RemoveAnnouncement();

        /// <summary>
        /// vchat status update
        /// </summary>
        /// <param name="status"></param>
        void UpdateVChatStatus(VChatJoinStatus status);

        /// <summary>
        /// Returns String, the System type that string aliases.
        /// </summary>
        String GetDisplayLastMessage();
        #endregion
    }
}
