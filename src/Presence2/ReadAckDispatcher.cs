/*
 * Turns read-acknowledgement replies into message-store updates on a polling loop. Producers call
 * EnqueueMessage, and RunDispatchLoop, which blocks its caller, dequeues items one at a time for
 * DispatchMessage until MessageReceiver.stopRequested is set and the queue is drained.
 * DispatchMessage walks the per-user entries of an AllowChatReply or ChatRoomDetailEntry. The
 * local user's entry goes to ApplyReadAck, which keeps the newest watermark per chatroom in
 * ReadAckWaterMarks and updates received messages only when it advances. Other users' entries go
 * straight to ChatMessageStore.SetSentMessageReadAcked.
 */
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Presence2
{
    internal class ReadAckDispatcher
    {
        /// <summary>
        /// Poll delay when the queue is empty, so the loop does not spin while idle.
        /// </summary>
        private static readonly int SLEEP_TIME_MS = 100;
        /// <summary>
        /// Accepts objects of any type; DispatchMessage acts only on exact AllowChatReply and
        /// ChatRoomDetailEntry instances and drops everything else without logging.
        /// </summary>
        private static ConcurrentQueue<object> appQueue = new ConcurrentQueue<object>();
        /// <summary>
        /// Local user's newest read-ack watermark per chatroom id; ApplyReadAck replaces an entry
        /// only with one carrying a larger Timestamp.
        /// </summary>
        internal static ConcurrentDictionary<long, WaterMark> ReadAckWaterMarks = new ConcurrentDictionary<long, WaterMark>();

        /// <summary>
        /// Null is ignored; any other object is queued whatever its type, since filtering happens
        /// later in DispatchMessage.
        /// </summary>
        internal static void EnqueueMessage(object msg)
        {
            if (msg != null && msg.GetType() != null)
            {
                appQueue.Enqueue(msg);
                AppLog.Debug("[HPushSocketStore] SaveMsg Called");
            }
        }

        /// <summary>
        /// Handles a WaterMarkEntry or ChatMemberDetailEntry by exact type match, so subclasses and
        /// other types do nothing; both branches apply the same advance-only rule.
        /// </summary>
        internal static void ApplyReadAck(long chatroomId, object readAckEntry)
        {
            if (readAckEntry != null && readAckEntry.GetType() != null)
            {
                if (readAckEntry.GetType() == typeof(WaterMarkEntry))
                {
                    WaterMarkEntry waterMark = (WaterMarkEntry)readAckEntry;

                    bool isNeedSave = false;
                    WaterMark existEntry = null;
                    // Only a strictly newer timestamp replaces the stored watermark. Example:
                    // stored 1000, incoming 1000 changes nothing; incoming 1001 replaces it and
                    // triggers the message update below; with no stored entry any timestamp is
                    // accepted.
                    if (ReadAckWaterMarks.TryGetValue(chatroomId, out existEntry))
                    {
                        if (existEntry.Timestamp < waterMark.Timestamp)
                        {
                            isNeedSave = true;
                            ReadAckWaterMarks[chatroomId] = new WaterMark(waterMark.MsgId, waterMark.Timestamp);
                        }
                    }
                    else
                    {
                        isNeedSave = true;
                        ReadAckWaterMarks[chatroomId] = new WaterMark(waterMark.MsgId, waterMark.Timestamp);
                    }

                    // Messages are updated only when the watermark advanced; if the chatroom has
                    // no session the new watermark is still kept in memory, so a repeat of the
                    // same entry will not update messages later.
                    if (isNeedSave)
                    {
                        Session session = ChatroomStore.FindSession(chatroomId);
                        if (session != null)
                        {
                            ChatMessageStore.SetReceivedMessageReadAcked(session, waterMark.MsgId, waterMark.Timestamp);
                        }
                    }
                }
                else if (readAckEntry.GetType() == typeof(ChatMemberDetailEntry))
                {
                    ChatMemberDetailEntry member = (ChatMemberDetailEntry)readAckEntry;

                    bool isNeedSave = false;
                    WaterMark existEntry = null;
                    if (ReadAckWaterMarks.TryGetValue(chatroomId, out existEntry))
                    {
                        if (existEntry.Timestamp < member.readacktimestamp)
                        {
                            isNeedSave = true;
                            ReadAckWaterMarks[chatroomId] = new WaterMark(member.readackmsgid, member.readacktimestamp);
                        }
                    }
                    else
                    {
                        isNeedSave = true;
                        ReadAckWaterMarks[chatroomId] = new WaterMark(member.readackmsgid, member.readacktimestamp);
                    }

                    if (isNeedSave)
                    {
                        Session session = ChatroomStore.FindSession(chatroomId);
                        if (session != null)
                        {
                            ChatMessageStore.SetReceivedMessageReadAcked(session, member.readackmsgid, member.readacktimestamp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Blocks the calling thread until stop is requested and the queue is empty, so items
        /// queued before the stop are still processed. An exception from one item is logged and the
        /// loop moves on to the next.
        /// </summary>
        internal static void RunDispatchLoop()
        {
            AppLog.Debug("[HPushSocketStore] SaveMessageToDataBase Called");
            while (true)
            {
                try
                {
                    if (MessageReceiver.stopRequested && appQueue.IsEmpty)
                    {
                        break;
                    }

                    object obj = null;
                    if (appQueue.TryDequeue(out obj))
                    {
                        DispatchMessage(obj);
                    }
                    else
                    {
                        // Sleeps only when nothing was dequeued, so a backlog is drained without
                        // pauses.
                        System.Threading.Thread.Sleep(SLEEP_TIME_MS);
                    }
                }
                catch (Exception e)
                {
                    AppLog.Error(e.ToString());
                }
            }
            AppLog.Debug("[HPushSocketStore] SaveMessageToDataBase Thread Stop");
        }

        internal static void DispatchMessage(object obj)
        {
            if (obj != null && obj.GetType() != null)
            {

                // Both branches look up the session first; with no session for the chatroom no
                // entry is applied, including the local user's, so ReadAckWaterMarks is left
                // unchanged.
                if (obj.GetType() == typeof(AllowChatReply))
                {
                    AllowChatReply reply = (AllowChatReply)obj;
                    Session session = ChatroomStore.FindSession(reply.ChatroomId);
                    if (session != null && reply != null && reply.ReadAckEntriesList != null)
                    {
                        if (reply.ReadAckEntriesCount > 0)
                        {
                            AppLog.Debug("[SaveToDatabase] AllowChatReply Save to DB - chatroomid : {0}, count : {1}  queueCount : {2}", reply.ChatroomId, reply.ReadAckEntriesCount, appQueue.Count);

                            // Entries carrying the local user's id advance that user's read
                            // watermark; every other entry is passed to SetSentMessageReadAcked
                            // with that entry's user id, message id and timestamp.
                            foreach (WaterMarkEntry entry in reply.ReadAckEntriesList)
                            {
                                if (entry.UserId == RegistrationInfoStore.SelfUserID)
                                {
                                    ApplyReadAck(reply.ChatroomId, entry);
                                }
                                else
                                {
                                    Dictionary<long, int> result = ChatMessageStore.SetSentMessageReadAcked(session, entry.MsgId, entry.UserId, entry.Timestamp);
                                }
                            }
                        }
                    }
                }
                else if (obj.GetType() == typeof(ChatRoomDetailEntry))
                {
                    ChatRoomDetailEntry reply = (ChatRoomDetailEntry)obj;
                    Session session = ChatroomStore.FindSession(reply.chatroomid);
                    if (session != null && reply != null && reply.chatmemberdetails != null)
                    {
                        // An empty member list logs and applies nothing.
                        if (reply.chatmemberdetails.Count() > 0)
                        {
                            AppLog.Debug("[SaveToDatabase] ChatRoomDetailEntriy Save to DB - chatroomid : {0}, count : {1}  queueCount : {2}", reply.chatroomid, reply.chatmemberdetails.Count(), appQueue.Count);

                            // Same split as above, using the lowercase member fields userid,
                            // readackmsgid and readacktimestamp.
                            foreach (ChatMemberDetailEntry entry in reply.chatmemberdetails)
                            {
                                if (entry.userid == RegistrationInfoStore.SelfUserID)
                                {
                                    ApplyReadAck(reply.chatroomid, entry);
                                }
                                else
                                {
                                    Dictionary<long, int> result = ChatMessageStore.SetSentMessageReadAcked(session, entry.readackmsgid, entry.userid, entry.readacktimestamp);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
