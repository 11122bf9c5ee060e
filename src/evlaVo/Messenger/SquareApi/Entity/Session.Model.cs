using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Helper.StringRegex;
using evlaVo.Messenger.Utility.Log;

namespace evlaVo.Messenger.SquareApi.Entity
{
    internal partial class Session : NotifyPropertyChangedImpl, IConference, ISession, IMonologue
    {
        /// <summary>
        /// 캐쉬된 메시지 중 limit 만큼 최근의 메시지 리스트를 반환
        /// </summary>
        /// <param name="limit">출력 리스트의 최대 길이</param>
        /// <returns>캐쉬된 메시지 중 limit 만큼 최근의 메시지 리스트</returns>
        public List<ISquareMessage> GetCachedMessages(int limit)
        {
            // Only messages whose ChatroomId equals this room's id are read. The newest-first order
            // here is replaced by the sort in the return statement.
            var sentMessages = from m in ChatMessageStore.SentMessageStorage.Values
                               where m.ChatroomId == _chatroomID
                               orderby m.SentTime descending
                               select (ISquareMessage)new Message()
                               {
                                   // Sent-store entries are always outgoing, and the self contact
                                   // is their sender. Acked users are resolved to contacts one by
                                   // one, on every call.
                                   Direction = MessageDirection.Out,
                                   MessageId = m.MessageId,
                                   Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                                   Content = m.Content,
                                   Type = m.MessageType,
                                   MediaType = m.MediaType,
                                   Url = m.URL,
                                   FileName = m.FileName,
                                   SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                   Recalled = m.Recalled,
                                   AckedUsers = (from u in m.AckedUsers select GroupAndContactStore.GetContact(u, "", true)).ToList<IContact>(),
                                   Success = m.Success,
                                   IsDownloaded = m.IsDownloaded,
                                   DownloadFullPath = m.DownloadFullPath,
                                   IsOpenGraph = m.IsOpenGraph,
                                   OpenGraphTitle = m.OpenGraphTitle,
                                   OpenGraphContent = m.OpenGraphContent,
                                   ReserveTime = m.ReservedTime,
                                   Caption = m.Caption,
                                   MsgKey = m.MsgKey,
                                   Reactions = m.ReactionJson
                               };

            // Received messages get an empty AckedUsers list, never null, so callers can enumerate
            // it without a check.
            var receivedMessages = from m in ChatMessageStore.ReceivedMessageStorage.Values
                                   where m.ChatroomId == _chatroomID
                                   orderby m.SentTime descending
                                   select (ISquareMessage)new Message()
                                   {
                                       // A received-store entry whose sender is the registered
                                       // self user is shown as outgoing. All other senders are
                                       // shown as incoming.
                                       Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                                       Content = m.Content,
                                       Type = m.MessageType,
                                       MediaType = m.MediaType,
                                       Url = m.URL,
                                       FileName = m.FileName,
                                       SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                       Recalled = m.Recalled,
                                       MessageId = m.MessageId,
                                       AckedUsers = new List<IContact>(),
                                       Acked = m.Acked,
                                       Direction = (m.Sender == RegistrationInfoStore.SelfUserID) ? MessageDirection.Out : MessageDirection.In,
                                       Success = m.Success,
                                       IsDownloaded = m.IsDownloaded,
                                       DownloadFullPath = m.DownloadFullPath,
                                       IsOpenGraph = m.IsOpenGraph,
                                       OpenGraphTitle = m.OpenGraphTitle,
                                       OpenGraphContent = m.OpenGraphContent,
                                       Caption = m.Caption,
                                       CpaasType = m.CPaasMessageType,
                                       MsgKey = m.MsgKey,
                                       Reactions = m.ReactionJson
                                   };
             
            // Union drops duplicates using the equality of the built Message objects, and the
            // orderby inside each query is thrown away. Only MessageComparer decides the final
            // order. The newest come first, and Take(limit) keeps that many. A limit of zero or
            // below gives an empty list.
            return sentMessages.Union(receivedMessages).OrderByDescending(m => m, new MessageComparer()).Take(limit).ToList();
        }

        /// <summary>
        /// 캐쉬된 메시지 중 기준 시각 이전의 메시지를 prevlimit 만큼, 이후의 메시지를 nextlimit 만큼 시간순으로 반환
        /// </summary>
        /// <param name="criteria">전달받은 메시지의 최근 시각</param>
        /// <param name="criteria_reserve">여분 자료</param>
        /// <param name="prevlimit">출력 리스트의 최대 길이(이전 방향)</param>
        /// <param name="nextlimit">출력 리스트의 최대 길이(이후 방향)</param>
        public List<ISquareMessage> GetCachedMessages(DateTime criteria, DateTime criteria_reserve, int prevlimit, int nextlimit)
        {
            // Both halves are deferred queries until the final ToList.
            IEnumerable<ISquareMessage> prevMessageList, nextMessageList;

            // Both criteria become UTC Unix milliseconds so they can be compared with the stored
            // SentTime values. A DateTime of Unspecified kind is treated as local by
            // ToUniversalTime. For example, 09:00 local at UTC+9 becomes 00:00 UTC before
            // conversion.
            long timestamp = Timestamp.DateTimeToUnixTime(criteria.ToUniversalTime(), Timestamp.TimestampType.MiliSecond);
            // The reserve value is compared against MessageId only for messages that share the
            // criteria millisecond.
            long timestamp_reserve = Timestamp.DateTimeToUnixTime(criteria_reserve.ToUniversalTime(), Timestamp.TimestampType.MiliSecond);

            // This is the "before" side. It takes messages older than the criteria millisecond,
            // plus messages in that same millisecond whose MessageId compares at or above
            // criteria_reserve. Ties at the same time are settled by MessageId, not by time alone.
            var sentMessagesPrev = from m in ChatMessageStore.SentMessageStorage.Values
                                   where m.ChatroomId == _chatroomID
                                   && ((m.SentTime == timestamp && m.MessageId.CompareTo(timestamp_reserve) >= 0) || m.SentTime < timestamp)
                                   select (ISquareMessage)new Message()
                                   {
                                       Direction = MessageDirection.Out,
                                       MessageId = m.MessageId,
                                       Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                                       Content = m.Content,
                                       Type = m.MessageType,
                                       MediaType = m.MediaType,
                                       Url = m.URL,
                                       FileName = m.FileName,
                                       SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                       Recalled = m.Recalled,
                                       AckedUsers = (from u in m.AckedUsers select GroupAndContactStore.GetContact(u, "", true)).ToList<IContact>(),
                                       Success = m.Success,
                                       IsDownloaded = m.IsDownloaded,
                                       DownloadFullPath = m.DownloadFullPath,
                                       IsOpenGraph = m.IsOpenGraph,
                                       OpenGraphTitle = m.OpenGraphTitle,
                                       OpenGraphContent = m.OpenGraphContent,
                                       ReserveTime = m.ReservedTime,
                                       Caption = m.Caption,
                                       MsgKey = m.MsgKey,
                                       Reactions = m.ReactionJson
                                   };

            // This mirrors the sent "before" filter, so both stores split at the same point.
            var receivedMessagesPrev = from m in ChatMessageStore.ReceivedMessageStorage.Values
                                       where m.ChatroomId == _chatroomID
                                       && ((m.SentTime == timestamp && m.MessageId.CompareTo(timestamp_reserve) >= 0) || m.SentTime < timestamp)
                                       select (ISquareMessage)new Message()
                                       {
                                           Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                                           Content = m.Content,
                                           Type = m.MessageType,
                                           MediaType = m.MediaType,
                                           Url = m.URL,
                                           FileName = m.FileName,
                                           SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                           Recalled = m.Recalled,
                                           MessageId = m.MessageId,
                                           AckedUsers = new List<IContact>(),
                                           Acked = m.Acked,
                                           Direction = (m.Sender == RegistrationInfoStore.SelfUserID) ? MessageDirection.Out : MessageDirection.In,
                                           Success = m.Success,
                                           IsDownloaded = m.IsDownloaded,
                                           DownloadFullPath = m.DownloadFullPath,
                                           IsOpenGraph = m.IsOpenGraph,
                                           OpenGraphTitle = m.OpenGraphTitle,
                                           OpenGraphContent = m.OpenGraphContent,
                                           Caption = m.Caption,
                                           CpaasType = m.CPaasMessageType,
                                           MsgKey = m.MsgKey,
                                           Reactions = m.ReactionJson
                                       };

            // Sorting newest-first before Take(prevlimit) keeps the prevlimit messages closest to
            // the criteria, not the oldest ones.
            prevMessageList = sentMessagesPrev.Union(receivedMessagesPrev).OrderByDescending(m => m, new MessageComparer()).Take(prevlimit);

            // This is the "after" side. It takes newer messages, plus same-millisecond messages
            // whose MessageId compares at or below criteria_reserve. Both sides accept equality. A
            // message with SentTime equal to the criteria and MessageId equal to the reserve value
            // passes both filters, so it appears in both halves.
            var sentMessagesNext = from m in ChatMessageStore.SentMessageStorage.Values
                                   where m.ChatroomId == _chatroomID
                                   && ((m.SentTime == timestamp && m.MessageId.CompareTo(timestamp_reserve) <= 0) || m.SentTime > timestamp)
                                   select (ISquareMessage)new Message()
                                   {
                                       Direction = MessageDirection.Out,
                                       MessageId = m.MessageId,
                                       Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                                       Content = m.Content,
                                       Type = m.MessageType,
                                       MediaType = m.MediaType,
                                       Url = m.URL,
                                       FileName = m.FileName,
                                       SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                       Recalled = m.Recalled,
                                       AckedUsers = (from u in m.AckedUsers select GroupAndContactStore.GetContact(u, "", true)).ToList<IContact>(),
                                       Success = m.Success,
                                       IsDownloaded = m.IsDownloaded,
                                       DownloadFullPath = m.DownloadFullPath,
                                       IsOpenGraph = m.IsOpenGraph,
                                       OpenGraphTitle = m.OpenGraphTitle,
                                       OpenGraphContent = m.OpenGraphContent,
                                       ReserveTime = m.ReservedTime,
                                       Caption = m.Caption,
                                       MsgKey = m.MsgKey,
                                       Reactions = m.ReactionJson
                                   };

            // This mirrors the sent "after" filter, so both stores split at the same point.
            var receivedMessagesNext = from m in ChatMessageStore.ReceivedMessageStorage.Values
                                       where m.ChatroomId == _chatroomID
                                       && ((m.SentTime == timestamp && m.MessageId.CompareTo(timestamp_reserve) <= 0) || m.SentTime > timestamp)
                                       select (ISquareMessage)new Message()
                                       {
                                           Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                                           Content = m.Content,
                                           Type = m.MessageType,
                                           MediaType = m.MediaType,
                                           Url = m.URL,
                                           FileName = m.FileName,
                                           SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                           Recalled = m.Recalled,
                                           MessageId = m.MessageId,
                                           AckedUsers = new List<IContact>(),
                                           Acked = m.Acked,
                                           Direction = (m.Sender == RegistrationInfoStore.SelfUserID) ? MessageDirection.Out : MessageDirection.In,
                                           Success = m.Success,
                                           IsDownloaded = m.IsDownloaded,
                                           DownloadFullPath = m.DownloadFullPath,
                                           IsOpenGraph = m.IsOpenGraph,
                                           OpenGraphTitle = m.OpenGraphTitle,
                                           OpenGraphContent = m.OpenGraphContent,
                                           Caption = m.Caption,
                                           CpaasType = m.CPaasMessageType,
                                           MsgKey = m.MsgKey,
                                           Reactions = m.ReactionJson
                                       };

            // Sorting oldest-first before Take(nextlimit) keeps the nextlimit messages closest to
            // the criteria.
            nextMessageList = sentMessagesNext.Union(receivedMessagesNext).OrderBy(m => m, new MessageComparer()).Take(nextlimit);

            // The previous half was taken nearest-first, so Reverse puts it back in time order
            // ahead of the next half. The whole result runs from oldest to newest. Every query
            // above is deferred, so the stores are read only here, at ToList. Concat does not
            // remove duplicates between the halves.
            return (prevMessageList.Reverse().Concat(nextMessageList)).ToList();
        }

        /// <summary>
        /// Returns this room's cached messages, newest first, that are plain text, media or RTF, or
        /// replies whose text or quoted original contains the keyword.
        /// </summary>
        public List<ISquareMessage> GetCachedTextMessagesByKeyword(string keyword)
        {
            // Filled by the Union below. It is enumerated once, in the loop.
            IEnumerable<ISquareMessage> messages;

            // 송신 채팅 가져오기
            var sendmessages =
                from m in ChatMessageStore.SentMessageStorage.Values
                where (m.ChatroomId == _chatroomID)
                orderby m.SentTime descending
                select (ISquareMessage)new Message()
                {
                    Direction = MessageDirection.Out,
                    MessageId = m.MessageId,
                    Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                    Content = m.Content,
                    Type = m.MessageType,
                    MediaType = m.MediaType,
                    Url = m.URL,
                    FileName = m.FileName,
                    SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                    Recalled = m.Recalled,
                    AckedUsers = (from u in m.AckedUsers select GroupAndContactStore.GetContact(u, "", true)).ToList<IContact>(),
                    Success = m.Success,
                    IsDownloaded = m.IsDownloaded,
                    DownloadFullPath = m.DownloadFullPath,
                    IsOpenGraph = m.IsOpenGraph,
                    OpenGraphTitle = m.OpenGraphTitle,
                    OpenGraphContent = m.OpenGraphContent,
                    ReserveTime = m.ReservedTime,
                    Caption = m.Caption,
                    MsgKey = m.MsgKey,
                    Reactions = m.ReactionJson
                };

            // 수신 채팅 가져오기
            var receivemessages =
                from m in ChatMessageStore.ReceivedMessageStorage.Values
                where (m.ChatroomId == _chatroomID)
                orderby m.SentTime descending
                select (ISquareMessage)new Message()
                {
                    Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                    Content = m.Content,
                    Type = m.MessageType,
                    MediaType = m.MediaType,
                    Url = m.URL,
                    FileName = m.FileName,
                    SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                    Recalled = m.Recalled,
                    MessageId = m.MessageId,
                    AckedUsers = new List<IContact>(),
                    Acked = m.Acked,
                    Direction = (m.Sender == RegistrationInfoStore.SelfUserID) ? MessageDirection.Out : MessageDirection.In,
                    Success = m.Success,
                    IsDownloaded = m.IsDownloaded,
                    DownloadFullPath = m.DownloadFullPath,
                    IsOpenGraph = m.IsOpenGraph,
                    OpenGraphTitle = m.OpenGraphTitle,
                    OpenGraphContent = m.OpenGraphContent,
                    Caption = m.Caption,
                    CpaasType = m.CPaasMessageType,
                    MsgKey = m.MsgKey,
                    Reactions = m.ReactionJson
                };

            // The order here is by SentTime alone, not MessageComparer. OrderByDescending is
            // stable, so messages with equal times keep their Union order, with sent ones ahead of
            // received ones.
            messages = (sendmessages.Union(receivemessages)).OrderByDescending(m => m.SentTime);


            // 검색하기. 텍스트로 검색가능한 메세지 타입들 분류.
            List<ISquareMessage> list = new List<ISquareMessage>();
            // Enumerating runs both store queries, and the result list keeps this newest-first
            // order.
            foreach (ISquareMessage m in messages)
            {
                // 일단 일반 답장보내기가 목적이니 일반 텍스트와 파일, 그리고 일반 답장메시지는 모두 다 나타내서 검색하도록 한다.
                if (m.Type == 0 || m.Type == MsgType.MEDIA || m.Type == MsgType.RTF)
                {
                    // Added with no keyword test.
                    list.Add(m);
                }
                else
                {
                    // This parse sits outside the try. An exception thrown while reading the
                    // content here leaves the whole search, not just this message.
                    NCustomChatMessageEntry nCustomChatMessageEntry =
                        JSONString.ParseNCustomMessage((RegexHelper.GetOriginalMsg(m.Content)));


                    // Only the custom type that matches this resource string is searched. Any
                    // other custom message is left out of the result.
                    if (nCustomChatMessageEntry.NCustomType == Presence2.StringResources.ReadPrefixedString(50341))
                    {
                        try
                        {
                            NCustomReplyMessageEntry nCustomReplyMessageEntry =
                            JSONString.ParseNCustomReplyMessageEntry(
                                nCustomChatMessageEntry.NCustomData);
                            // Both sides are upper-cased, so the match ignores case under the
                            // current culture. The reply's own text is checked first. If it
                            // matches, the quoted original is not looked at. A null keyword throws
                            // here and is handled by the catch below, so that message is skipped.
                            var str = RegexHelper.GetOriginalMsgForSearchKeyword(nCustomReplyMessageEntry.Message.Content).ToUpper();
                            if (str.Contains(keyword.ToUpper()))
                            {
                                // The reply text itself matched.
                                list.Add(m);
                            }
                            else
                            {
                                // This runs only when the reply text did not match. The quoted
                                // original message is then searched instead.
                                NCustomReplyOriginalMessageEntry nCustomReplyOriginalMessageEntry =
                                    JSONString.ParseNCustomReplyOriginalMessageEntry(
                                        nCustomChatMessageEntry.NCustomDataList);
                                // First() throws when the original list is empty. The catch below
                                // handles it, and the message is left out. Only originals with
                                // MsgType 0 or 1 are searched. Others never match.
                                if (nCustomReplyOriginalMessageEntry.NCustomData.First().Message.MsgType == 0 ||
                                    nCustomReplyOriginalMessageEntry.NCustomData.First().Message.MsgType == 1)
                                {
                                    var str1 = RegexHelper.GetOriginalMsgForSearchKeyword(nCustomReplyOriginalMessageEntry.NCustomData.First().Message.Content).ToUpper();
                                    if (str1.Contains(keyword.ToUpper()))
                                    {
                                        // The quoted original matched.
                                        list.Add(m);
                                    }                                   
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Only the exception message is logged. The current item is dropped
                            // and the loop goes on to the next one.
                            AppLog.Error(e.Message);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Returns every cached sent message of this room, newest first. Received messages are not
        /// included.
        /// </summary>
        public List<ISquareMessage> GetCachedSentMessageByChatRoom()
        {
            // All fields are copied as in the other sent queries, including ReserveTime.
            var messages =
                from m in ChatMessageStore.SentMessageStorage.Values
                where (m.ChatroomId == _chatroomID)
                orderby m.SentTime descending
                select (ISquareMessage)new Message()
                {
                    Direction = MessageDirection.Out,
                    MessageId = m.MessageId,
                    Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                    Content = m.Content,
                    Type = m.MessageType,
                    MediaType = m.MediaType,
                    Url = m.URL,
                    FileName = m.FileName,
                    SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                    Recalled = m.Recalled,
                    AckedUsers = (from u in m.AckedUsers select GroupAndContactStore.GetContact(u, "", true)).ToList<IContact>(),
                    Success = m.Success,
                    IsDownloaded = m.IsDownloaded,
                    DownloadFullPath = m.DownloadFullPath,
                    IsOpenGraph = m.IsOpenGraph,
                    OpenGraphTitle = m.OpenGraphTitle,
                    OpenGraphContent = m.OpenGraphContent,
                    ReserveTime = m.ReservedTime,
                    Caption = m.Caption,                    
                    MsgKey = m.MsgKey,
                    Reactions = m.ReactionJson
                };

            // The sort is by SentTime only. Ties keep the store's enumeration order.
            return messages.OrderByDescending(m => m.SentTime).ToList();
        }

        /// <summary>
        /// 전달된 시각보다 이전에 고객과 주고 받은 메시지 중 <em>가장 최근의</em> 메시지를 반환<br />
        /// 이전에 주고 받은 메세지가 없는 경우 <code>null</code> 을 반환
        /// </summary>
        /// <param name="baseTime">비교시각</param>
        /// <returns>메시지</returns>
        public ISquareMessage GetPreviousMessage(DateTime baseTime)
        {
            // Assigned from the Union below and read once.
            IEnumerable<ISquareMessage> messages;
            var sentMessages = from m in ChatMessageStore.SentMessageStorage.Values
                               where m.ChatroomId == _chatroomID && baseTime > Timestamp.TimestampToDateTime(m.SentTime)
                               orderby m.SentTime descending
                               select (ISquareMessage)new Message()
                               {
                                   Direction = MessageDirection.Out,
                                   MessageId = m.MessageId,
                                   Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                                   Content = m.Content,
                                   AckedUsers = (from u in m.AckedUsers select GroupAndContactStore.GetContact(u, "", true)).ToList<IContact>(),
                                   SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                   Type = m.MessageType,
                                   MediaType = m.MediaType,
                                   Url = m.URL,
                                   FileName = m.FileName,
                                   Recalled = m.Recalled,
                                   Success = m.Success,
                                   IsDownloaded = m.IsDownloaded,
                                   DownloadFullPath = m.DownloadFullPath,
                                   IsOpenGraph = m.IsOpenGraph,
                                   OpenGraphTitle = m.OpenGraphTitle,
                                   OpenGraphContent = m.OpenGraphContent,
                                   ReserveTime = m.ReservedTime,
                                   Caption = m.Caption,
                                   MsgKey = m.MsgKey,
                                   Reactions = m.ReactionJson
                               };

            // Same time filter as the sent query, applied to received messages.
            var receivedMessages = from m in ChatMessageStore.ReceivedMessageStorage.Values
                                   where m.ChatroomId == _chatroomID && baseTime > Timestamp.TimestampToDateTime(m.SentTime)
                                   orderby m.SentTime descending
                                   select (ISquareMessage)new Message()
                                   {
                                       // Direction, Acked, the OpenGraph fields and CpaasType are
                                       // not set for received messages here. They keep the
                                       // defaults of Message, unlike the other queries in this
                                       // file.
                                       MessageId = m.MessageId,
                                       Sender = GroupAndContactStore.GetContact(m.Sender, "", true),
                                       Content = m.Content,
                                       AckedUsers = new List<IContact>(),
                                       SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                                       Type = m.MessageType,
                                       MediaType = m.MediaType,
                                       Url = m.URL,
                                       FileName = m.FileName,
                                       Recalled = m.Recalled,
                                       Success = m.Success,
                                       IsDownloaded = m.IsDownloaded,
                                       DownloadFullPath = m.DownloadFullPath,
                                       Caption = m.Caption,
                                       MsgKey = m.MsgKey,
                                       Reactions = m.ReactionJson
                                   };

            // The newest message across both stores comes first. With equal times, the sent one
            // wins because of the stable sort and the Union order.
            messages = (sentMessages.Union(receivedMessages)).OrderByDescending(m => m.SentTime);

            // Returns null when no message in this room is older than baseTime.
            return messages.FirstOrDefault();
        }

        /// <summary>
        /// 고객이 나(서버)에게 보낸 메시지 중 가장 최근의 메시지<br />
        /// 수신 메시지가 없는 경우 <code>null</code> 을 반환
        /// </summary>
        /// <returns>메시지</returns>
        public ISquareMessage GetLastReceivedMessage()
        {
            // Returns the first item the store gives for this room, or null when there is none.
            return (ChatMessageStore.GetLastReceivedMessage(_chatroomID, false)).FirstOrDefault();
        }

        /// <summary>
        /// 가장 최근의 서비스 제공자의 안내 메시지<br />
        /// 안내 메시지가 없는 경우 <code>null</code> 을 반환
        /// </summary>
        /// <returns>메시지</returns>
        public ISquareMessage GetLastWelcomeMessage()
        {
            // Returns the first item the store gives for this room, or null when there is none.
            return (ChatMessageStore.GetLastWelcomeMessage(_chatroomID)).FirstOrDefault();
        }

        /// <summary>
        /// 관련된 메시지를 캐쉬로부터 지움
        /// </summary>
        /// <param name="msgID">메시지 ID</param>
        public void DeleteMessage(long msgID)
        {
            // The message is removed from the cache by its id alone. The chat room is used only
            // for the follow-up update below.
            ChatMessageStore.DeleteMessage(msgID);


            // The last-message update is started as a task and not awaited. It may still be
            // pending when this method returns, and it runs after the store deletion has finished.
            // Only a deleted message that is the room's preview makes it rebuild the preview.
            SquareApiManager.SafeTaskStart(() => { if (LastMsgId == msgID) SetLastMessage(true, false); }, TaskCreationOptions.None);
        }

        /// <summary>
        /// The message with this ID when it belongs to this room, otherwise null.
        /// </summary>
        public ISquareMessage GetMessageById(long msgID)
        {
            ReceivedMessageEntry received = ChatMessageStore.GetReceivedMessage(msgID);
            if (received != null && received.ChatroomId == _chatroomID)
                return BuildReceivedMessageOne(received);

            SentMessageEntry sent = ChatMessageStore.GetSentMessage(msgID);
            if (sent != null && sent.ChatroomId == _chatroomID)
                return BuildSentMessageOne(sent);

            return null;
        }

        public List<IContact> GetMessageAckedList(long msgID)
        {
            SentMessageEntry sent = ChatMessageStore.GetSentMessage(msgID);
            if (sent == null)
                return new List<IContact>();

            return sent.AckedUsers.ToList().Select<long, IContact>(ResolveContactOne).ToList();
        }

        /// <summary>
        /// Keeps only the newest welcome message of the room.
        /// </summary>
        public void DeletePreviousWelcomeMsg()
        {
            var previous = ChatMessageStore.ReceivedMessageStorage.Values.Where(IsWelcomeInChatroom)
                .OrderByDescending(GetReceivedSentTime).Skip(1).ToList();
            foreach (var m in previous)
                ChatMessageStore.DeleteMessage(m.MessageId);
        }

        /// <summary>
        /// Recounts the unread messages and the unread mentions of the local user; a change raises
        /// UnreadCountChanged.
        /// </summary>
        public int UpdateUnreadCount()
        {
            var unread = ChatMessageStore.ReceivedMessageStorage.Values.Where(IsIncomingUnreadFromOthers).ToList();
            int count = unread.Count;
            int mentionCount = unread.Count(IsSelfMentioned);

            if (count != _unreadCount || mentionCount != _unreadMentionCount)
            {
                _unreadCount = count;
                _unreadMentionCount = mentionCount;
                FireUnreadCountChanged();
            }

            return count;
        }

        /// <summary>
        /// ID of the newest message of the room that the local user has read, or 0.
        /// </summary>
        public long GetMyLastReadMsgId()
        {
            var last = ChatMessageStore.ReceivedMessageStorage.Values.Where(IsAckedNotRecalledInChatroom)
                .Select(CreateMessageIdTimePair).OrderByDescending(p => p.Second).FirstOrDefault();
            return last == null ? 0 : last.First;
        }

        public int GetReservedMessageCount()
        {
            return ChatMessageStore.SentMessageStorage.Values.Count(HasReservedSentNotRecalled);
        }

        /// <summary>
        /// True when a text message of this room, sent or received, contains the string.
        /// </summary>
        public bool IsContain(string searchString, StringComparison comparisonType = StringComparison.OrdinalIgnoreCase)
        {
            return ChatMessageStore.ReceivedMessageStorage.Values.Where(IsTextReceivedInChatroom).Any(m => ContainsText(m.Content, searchString, comparisonType))
                || ChatMessageStore.SentMessageStorage.Values.Where(IsTextSentInChatroom).Any(m => ContainsText(m.Content, searchString, comparisonType));
        }

        public bool IsContainTitle(string searchString, StringComparison comparisonType = StringComparison.OrdinalIgnoreCase)
        {
            return ContainsText(Title, searchString, comparisonType) || ContainsText(OriginTitle, searchString, comparisonType);
        }

        /// <summary>
        /// Matches the other participants' names (global names when isGlobalName), and also their
        /// departments when isViewDepartment.
        /// </summary>
        public bool IsContainParticipants(string searchString, StringComparison comparisonType = StringComparison.OrdinalIgnoreCase, bool isViewDepartment = false, bool isGlobalName = false)
        {
            foreach (IParticipant p in GetRemoteParticipants())
            {
                IContact c = p.Contact;
                if (c == null)
                    continue;

                if (ContainsText(isGlobalName ? c.GlobalName : c.LocalName, searchString, comparisonType))
                    return true;

                if (isViewDepartment && ContainsText(isGlobalName ? c.EnDepartment : c.Department, searchString, comparisonType))
                    return true;
            }

            return false;
        }

        private static bool ContainsText(string text, string searchString, StringComparison comparisonType)
        {
            return !string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(searchString)
                && text.IndexOf(searchString, comparisonType) >= 0;
        }

        /// <summary>
        /// The custom-message type of the last message when it is an NCUSTOM one, otherwise empty.
        /// </summary>
        public string LastMessageNCustom
        {
            get
            {
                if (LastMsgType != MsgType.NCUSTOM || string.IsNullOrEmpty(LastMsgBody))
                    return string.Empty;

                try
                {
                    return JSONString.ParseNCustomMessage(RegexHelper.GetOriginalMsg(LastMsgBody)).NCustomType ?? string.Empty;
                }
                catch (Exception ex)
                {
                    AppLog.Error(ex.ToString());
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Reactions of the room's last message.
        /// </summary>
        internal IList<ReactionEntry> ReactionList
        {
            get
            {
                BaseMessageEntry last = (BaseMessageEntry)ChatMessageStore.GetSentMessage(LastMsgId) ?? ChatMessageStore.GetReceivedMessage(LastMsgId);
                return last == null || last.ReactionJson == null ? new List<ReactionEntry>() : (IList<ReactionEntry>)last.ReactionJson;
            }
        }

        public MessageSyncEntry GetLastSyncMessage()
        {
            return MessageSyncStore.GetLastSyncMessage(_chatroomID);
        }

        public void GetMessageFromServer(DateTime startTimestamp, int count)
        {
            SingletonLazy<SquareApiManager>.Instance.GetChatMessages(_chatroomID, startTimestamp, count);
        }

        public void GetMessageFromServer(long startTimestamp, int count)
        {
            SingletonLazy<SquareApiManager>.Instance.GetChatMessages(_chatroomID, startTimestamp, count);
        }

        public void GetReserveMessageFromServer()
        {
            SingletonLazy<SquareApiManager>.Instance.GetChatReverveMessages(_chatroomID);
            IsGetReservedMessage = true;
        }

        public void SetMessageOpenGraphInfo(long msgID, string ogTitle, string ogContent)
        {
            ChatMessageStore.SetMessageOpenGraphInfo(msgID, ogTitle, ogContent);
            FireOpenGraphUpdated(msgID);
        }

        /// <summary>
        /// Drops the room and its messages from the local store only; the server is not told.
        /// </summary>
        public void RemoveFromLocalDB()
        {
            ChatroomStore.RemoveChatroom(_chatroomID);
        }

        public string GetDownloadFilePath(string fileName)
        {
            return FileDownloadStore.GetDownloadFilePath(_chatroomID, fileName);
        }

        public string GetFilePath(long messageID)
        {
            return FileDownloadStore.GetFilePath(_chatroomID, messageID);
        }
    }
}
