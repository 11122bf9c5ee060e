/*
 * Checks a batch of chatrooms with the server and brings local session state in line with the
 * reply. The constructor keeps the requested IDs so that OnResult can log them when the reply is
 * empty and can work out which requested rooms the server did not confirm. A returned room that
 * was requested is handled in one of two ways. If the own user is still in session, the room is
 * saved to AllowChatStore and merged into its session, without the other members who left.
 * Otherwise the session is marked NotInSession and its last sync message is cleared. Unconfirmed
 * rooms are then marked NotExist, and rooms with no messages or of Monologue type are removed.
 */
namespace Presence2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Entity;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Persistance.Implement;
    using evlaVo.Messenger.Utility.Log;
    using System.Net;
    
    /// <summary>
    /// 대화방 유효성검사를 위한 Request
    /// </summary>
    internal class AllowChatInfoRequest : ApiRequestBase<BulkMessageRequest, AllowChatInfoEntry>
    {
        /// <summary>
        /// The requested chatroom IDs. The sequence is enumerated again for the log on an empty
        /// reply and for the working copy on OK.
        /// </summary>
        private IEnumerable<long> _chatroomIDs;

        internal AllowChatInfoRequest(IEnumerable<long> chatroomIDs)
        {
            Mode = RequestKind.AllowChatInfo;
            Request = new BulkMessageRequest(chatroomIDs);
            this._chatroomIDs = chatroomIDs;
        }

        protected override bool OnResult(AllowChatInfoEntry responseEntryObj)
        {
            // A NoContent status or a null body counts as failure. The IDs are joined with leading
            // spaces only for the log, so IDs 5 and 9 give " 5 9".
            if (StatusCode == HttpStatusCode.NoContent || responseEntryObj == null)
            {
                var reqChatroomIds = new System.Text.StringBuilder();
                foreach (var chatroomId in _chatroomIDs)
                {
                    reqChatroomIds.AppendFormat(" {0}", chatroomId);
                }

                AppLog.Info("AllowChatInfoEntry.responseEntryObj is Null. Req ChatroomID is{0}", reqChatroomIds.ToString());

                return false;
            }

            if (StatusCode == HttpStatusCode.OK)
            {
                // Working copy of the requested IDs. Each room confirmed while the own user is in
                // session is removed from it, so what remains later are the rooms to mark or
                // delete.
                List<long> existList = _chatroomIDs.ToList<long>();
                foreach (var chatroom in responseEntryObj.chatroomList)
                {
                    bool isExist = false;

                    // A room in the reply that was not requested, or was already removed from the
                    // working copy, is skipped.
                    foreach (long roomID in existList)
                    {
                        if (roomID == chatroom.chatroomid)
                        {
                            isExist = true;
                            break;
                        }
                    }

                    if (isExist)
                    {
                        bool isMyStateInSession = true;
                        List<ChatMemberDetailEntry> memberList = null;

                        // Sorts the members. If the own user is not in session, the scan stops and
                        // the room is treated as left. Other members not in session are collected.
                        // Every member still in session, the own user included, takes its name
                        // from the local contact.
                        foreach (ChatMemberDetailEntry memberDetail in chatroom.chatmemberdetails)
                        {
                            if (memberDetail.userid == RegistrationInfoStore.SelfUserID && memberDetail.insession == false)
                            {
                                isMyStateInSession = false;
                                // Because the scan stops here, members listed after the own entry
                                // get no local name and are not collected.
                                break;
                            }
                            else if (memberDetail.userid != RegistrationInfoStore.SelfUserID && memberDetail.insession == false)
                            {
                                if (memberList == null)
                                {
                                    memberList = new List<ChatMemberDetailEntry>();
                                }

                                memberList.Add(memberDetail);
                            }
                            else
                            {
                                memberDetail.name = GroupAndContactStore.GetContact(memberDetail.userid).LocalName;
                            }
                        }

                        if (isMyStateInSession)
                        {
                            // Removing the ID here keeps this room out of the NotExist and removal
                            // pass below.
                            existList.Remove(chatroom.chatroomid);

                            AllowChatStore.Save(chatroom);

                            Session session = ChatroomStore.FindSession(chatroom.chatroomid);

                            if (memberList != null)
                            {
                                // Drops the members collected above who are no longer in session,
                                // so they are not merged into the session.
                                chatroom.chatmemberdetails = chatroom.chatmemberdetails.Except(memberList);
                            }

                            session.MergeInfo(chatroom, true);
                        }
                        else
                        {
                            // This room stays in the working copy, so the pass below visits it
                            // too; its NotInSession state is kept there rather than replaced by
                            // NotExist.
                            Session session = ChatroomStore.FindSession(chatroom.chatroomid);

                            session.ChatroomState = ChatroomState.NotInSession;

                            MessageSyncStore.ClearLastSyncMessage(session.ChatroomID);
                        }
                    }
                }

                StringBuilder nonAllowedList = new StringBuilder();
                foreach (long roomID in existList)
                {
                    Session session = ChatroomStore.FindSession(roomID);
                    
                    if (session.ChatroomState != ChatroomState.NotInSession)
                    {
                        session.ChatroomState = ChatroomState.NotExist;
                    }

                    int receiveCount = ReceivedMessagePersistance.GetRowCount(roomID);
                    int sentCount = SentMessagePersistance.SelectSentMessageCount(roomID);

                    // A room is deleted locally when it has neither received nor sent messages, or
                    // is a monologue. Received 0 and sent 0 removes it; received 3 and sent 0 on a
                    // group keeps it with only its state changed.
                    if ((receiveCount == 0 && sentCount == 0) || session.Type == SessionType.Monologue)
                    {
                        session._isRemovedByAging = true;
                        ChatroomStore.RemoveChatroom(roomID);

                        nonAllowedList.AppendFormat(" {0}", roomID);
                    }
                }

                // The count is that of rooms left unconfirmed in the working copy, not of all
                // requested rooms.
                AppLog.Info("AllowChatInfoEntry. cntRequestList: {0} / Not Allowed ChatroomID List: {1}", existList.Count(), nonAllowedList.ToString());
            }

            // Any status other than NoContent that comes with a body returns true, even when it is
            // not OK and nothing was processed.
            return true;
        }
    }
}
