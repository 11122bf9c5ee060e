/*
 * Declares the contract for a monologue chat, with a smaller event and method set than IConference
 * and no participant, owner, invite, typing-state or video-chat members. It keeps sending,
 * recalling, read acknowledgement, cached and server message queries, file download, leave and
 * destroy.
 */
using System;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Entity;

namespace evlaVo.Messenger.SquareApi.Model
{
    public interface IMonologue
    {
        #region Events

        event ForwardUnreadMessageReceivedEventHandler ForwardUnreadMessageReceived;
        event ReceiveImMessageDoneEventHandler InstantMessageReceived;
        event LeaveMonologueDoneEventHandler LeaveMonologueDone;
        event RecallMessageEventHandler RecallMessageDone;
        event RecallMessageEventHandler ReceivedMessageRecalled;
        event SendImMessageInitiatedEventHandler SendImMessageInitiated;
        /// <summary>
        /// Completion uses SendMonologueMessageDoneEventHandler, a different delegate type from the
        /// conference's SendConferenceMessageDoneEventHandler.
        /// </summary>
        event SendMonologueMessageDoneEventHandler SendImMessageDone;
        event OpenGraphEventHandler OpenGraphUpdated;
        event SendEdmLinkFailedEventHandler SendEdmLinkFailed;
        event ImportantMsgRequestDoneEventHandler ImportantMsgRequestDone;

        event ReactionEmojiChangedEventHandler ReactionEmojiChangedDone;
        #endregion

        #region Properites

        ChatType ChatRoomType { get; }
        DateTime CreateTime { get; }
        string MonologueID { get; }

        #endregion
        #region Methods

        TcpResultCode AllowChat(bool needMemberList);

        void Close();

        FileDownloader DownloadFile(string url, string fileName, long size, string downloadPath, bool isThumbnail);

        void LeaveMonologue();
        void DestroyMonologue();

        /// <summary>
        /// Unlike the conference send methods, neither overload takes a bot user id or a mention
        /// list. With three arguments only this overload matches. A string fourth argument also
        /// picks this one, while a long fourth argument selects the reserved-time overload.
        /// </summary>
        long SendImMessage(string msg, MessageType msgType, long msgId, string additionalTxt = "");
        long SendImMessage(string msg, MessageType msgType, long msgId, long reservedTime);

        void RecallMessage(long msgID);
        void RecallReserveMessage(long msgID);
        void ReadAck(long msgID);

        /// <summary>
        /// NeedMessageSync and HasMoreMessage both test against a DateTime criteria and return a
        /// bool; GetCachedMessages takes the same criteria, with an overload that adds a limit.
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
        /// Returns void; it takes the start as a DateTime and a count.
        /// </summary>
        void GetMessageFromServer(DateTime startTimestamp, int count);

        ISquareMessage GetMessageById(long msgID);
        void RemoveFromLocalDB();
        #endregion

    }
}
