using System;
using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Helper.Pattern;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Linq.Expressions;

namespace evlaVo.Messenger.SquareApi.Entity
{
    using Log = evlaVo.Messenger.Utility.Log.TraceLog;
    internal partial class Session : NotifyPropertyChangedImpl, ISession, IMonologue, IConference
    {
        long ISession.SendImMessage(string msg, MessageType msgType, long msgID, long botUserId, long reservedTime, List<long> mentionList = null)
        {
            if(msgID == 0) msgID = UniqueId.Value;

            if (ChatroomStore.FindSession(this.ChatroomID) == null) ChatroomStore.AddChatroom(this);

            // 비동기 작업 수행.
            var task = SquareApiManager.SafeTaskStart(() =>
            {
                #region 기존 코드
#if DEBUG
                Log.Debug(this, "");
#endif

                // Every message type goes out through the one send path (Chat), which maps the
                // type for the server and raises SendImMessageInitiated.
                SendImMessage(msg, msgType, msgID, botUserId, reservedTime, mentionList);

                #endregion
            }, TaskCreationOptions.None);
             
            NeedIncomingSesssionNoti = false;
            PersistProperties();
            return msgID;
        }

        void ISession.SubscribeTypingStatus()
        {
            if (this.ChatroomID == 100)
            {
                return;
            }

            var task = SquareApiManager.SafeTaskStart(() =>
            {
                SingletonLazy<SquareApiManager>.Instance.SubscribeTypingStatus(this.ChatroomID);
            }, TaskCreationOptions.None);
        }

        void ISession.UnsubscribeTypingStatus()
        {
            if (this.ChatroomID == 100)
            {
                return;
            }
            
            var task = SquareApiManager.SafeTaskStart(() =>
            {
                SingletonLazy<SquareApiManager>.Instance.UnsubscribeTypingStatus(this.ChatroomID);
            }, TaskCreationOptions.None);
        }

        public bool HasMoreMessage(DateTime criteria)
        {
            var localCriteria = criteria.ToUniversalTime();
            var timestamp = Timestamp.DateTimeToUnixTime(localCriteria, Timestamp.TimestampType.MiliSecond);

            foreach (var message in ChatMessageStore.SentMessageStorage.Values.Where((message) =>
            {
                return message.ChatroomId == this.ChatroomID;
            }))
            {
                if (message.SentTime < timestamp)
                {
                    if (message.ReservedTime != 0 &&
                        message.SentTime < message.ReservedTime)
                    {
                        if (message.ReservedTime < timestamp) return true;
                    }
                }
            }

            foreach (var message in ChatMessageStore.ReceivedMessageStorage.Values.Where((message) =>
            {
                
                if (message.ChatroomId == this.ChatroomID &&
                    message.ReservedTime != 0 &&
                    message.SentTime < message.ReservedTime)
                {
                    return true;
                }

                if (message.ChatroomId == this.ChatroomID)
                {
                    return true;
                }

                return false;

            }))
            {
                if (message.SentTime < timestamp) return true;
            }

            return false;
        }

        public bool IsFirstEnter()
        {
            return !MessageSyncStore.LastSyncMessageStorage.ContainsKey(this._chatroomID);
        }

        public bool NeedMessageSync(DateTime criteria)
        {
            if (!MessageSyncStore.LastSyncMessageStorage.ContainsKey(this._chatroomID))
            {
                return true;
            }

            var syncEntry = MessageSyncStore.LastSyncMessageStorage[this._chatroomID];
            if (!syncEntry.HasMore)
            {
                return false;
            }

            var localCriteria = criteria.ToUniversalTime();
            var timestamp = Timestamp.DateTimeToUnixTime(localCriteria, Timestamp.TimestampType.MiliSecond);

            if (syncEntry.LastSyncMessageTimestamp < timestamp)
            {
                return false;
            }

            return true;
        }

        public List<ISquareMessage> GetCachedMessages()
        {
            var sentMessages = ChatMessageStore.SentMessageStorage.Values.Where((m) => { return m.ChatroomId == this.ChatroomID; }).OrderByDescending((m) => { return m.SentTime; });
            var sentSquareMessages = sentMessages.Select((m) => { return m.ToMessage(); });

            var receivedSquareMessages = ChatMessageStore.ReceivedMessageStorage.Values.Where((m) => { return m.ChatroomId == this.ChatroomID; }).OrderByDescending((m) => { return m.SentTime; }).Select
                ((m) =>
                {
                    var message = new Message()
                    {
                        Sender = GroupAndContactStore.GetContact(m.Sender),
                        Content = m.Content,
                        Type = m.MessageType,
                        MediaType = m.MediaType,
                        Url = m.URL,
                        FileName = m.FileName,
                        Size = m.Size,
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
                    return message;
                });

            var totalMessages = sentSquareMessages.Union(receivedSquareMessages).OrderByDescending((m) => { return m.SentTime; }).ToList();

            return totalMessages;
        }

        public List<ISquareMessage> GetCachedMessages(DateTime from, DateTime to)
        {
            var fromTimestamp = Timestamp.DateTimeToUnixTime(from.ToUniversalTime(), Timestamp.TimestampType.MiliSecond);
            var toTimestamp = Timestamp.DateTimeToUnixTime(to.ToUniversalTime(), Timestamp.TimestampType.MiliSecond);

            var sentMessages = ChatMessageStore.SentMessageStorage.Values.Where((m) => { return m.ChatroomId == this.ChatroomID && m.SentTime >= fromTimestamp && m.SentTime < toTimestamp; }).OrderByDescending((m) => { return m.SentTime; });
            var sentSquareMessages = sentMessages.Select((m) => { return m.ToMessage(); });

            var receivedSquareMessages = ChatMessageStore.ReceivedMessageStorage.Values.Where((m) => { return m.ChatroomId == this.ChatroomID && m.SentTime >= fromTimestamp && m.SentTime < toTimestamp; }).OrderByDescending((m) => { return m.SentTime; }).Select
                ((m) =>
                {
                    var message = new Message()
                    {
                        Sender = GroupAndContactStore.GetContact(m.Sender),
                        Content = m.Content,
                        Type = m.MessageType,
                        MediaType = m.MediaType,
                        Url = m.URL,
                        FileName = m.FileName,
                        Size = m.Size,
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
                    return message;
                });

            var totalMessages = sentSquareMessages.Union(receivedSquareMessages).OrderByDescending((m) => { return m.SentTime; }).ToList();
            return totalMessages;
        }

        public List<ISquareMessage> GetCachedMessages(DateTime criteria)
        {
            var timestamp = Timestamp.DateTimeToUnixTime(criteria.ToUniversalTime(), Timestamp.TimestampType.MiliSecond);
            var sentMessages = ChatMessageStore.SentMessageStorage.Values.Where((m) => { return m.ChatroomId == this.ChatroomID && m.SentTime < timestamp; }).OrderByDescending((m) => { return m.SentTime; });

            var sentSquareMessages = sentMessages.Select((m) =>
            {
                var message = new Message()
                {
                    Direction = MessageDirection.Out,
                    MessageId = m.MessageId,
                    Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                    Content = m.Content,
                    Type = m.MessageType,
                    MediaType = m.MediaType,
                    Url = m.URL,
                    FileName = m.FileName,
                    Size = m.Size,
                    SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                    Recalled = m.Recalled,
                    AckedUsers = m.AckedUsers.Select(u => GroupAndContactStore.GetContact(u)).ToList<IContact>(),
                    Success = m.Success,
                    IsDownloaded = m.IsDownloaded,
                    DownloadFullPath = m.DownloadFullPath,
                    IsOpenGraph = m.IsOpenGraph,
                    OpenGraphTitle = m.OpenGraphTitle,
                    OpenGraphContent = m.OpenGraphContent,
                    ReserveTime = m.ReservedTime,
                    Caption = m.Caption,
                    MsgKey = m.MsgKey,
                    Reactions = m.ReactionJson,
                };
                return message;
            });

            var receivedSquareMessages = ChatMessageStore.ReceivedMessageStorage.Values.Where((m) => { return m.ChatroomId == this.ChatroomID && m.SentTime < timestamp; }).OrderByDescending((m) => { return m.SentTime; }).Select
                ((m) =>
                {
                    var message = new Message()
                    {
                        Sender = GroupAndContactStore.GetContact(m.Sender),
                        Content = m.Content,
                        Type = m.MessageType,
                        MediaType = m.MediaType,
                        Url = m.URL,
                        FileName = m.FileName,
                        Size = m.Size,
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
                    return message;
                });

            var totalMessages = sentSquareMessages.Union(receivedSquareMessages).OrderByDescending((m) => { return m.SentTime; }).ToList<ISquareMessage>();

            return totalMessages;
        }

        public List<ISquareMessage> GetCachedMessages(DateTime criteria, int limit)
        {
            var timestamp = Timestamp.DateTimeToUnixTime(criteria.ToUniversalTime(), Timestamp.TimestampType.MiliSecond);
            var sentMessages = ChatMessageStore.SentMessageStorage.Values.Where((m) => { return m.ChatroomId == this.ChatroomID && m.SentTime < timestamp; }).OrderByDescending((m) => { return m.SentTime; });

            var sentSquareMessages = sentMessages.Select((m) =>
            {
                var message = new Message()
                {
                    Direction = MessageDirection.Out,
                    MessageId = m.MessageId,
                    Sender = SingletonLazy<SquareApiManager>.Instance.SelfContact,
                    Content = m.Content,
                    Type = m.MessageType,
                    MediaType = m.MediaType,
                    Url = m.URL,
                    FileName = m.FileName,
                    Size = m.Size,
                    SentTime = Timestamp.TimestampToDateTime(m.SentTime),
                    Recalled = m.Recalled,
                    AckedUsers = m.AckedUsers.Select(u => GroupAndContactStore.GetContact(u)).ToList<IContact>(),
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
                return message;
            });

            var receivedSquareMessages = ChatMessageStore.ReceivedMessageStorage.Values.Where((m) => { return m.ChatroomId == this.ChatroomID && m.SentTime < timestamp; }).OrderByDescending((m) => { return m.SentTime; }).Select
                ((m) =>
                {
                    var message = new Message()
                    {
                        Sender = GroupAndContactStore.GetContact(m.Sender),
                        Content = m.Content,
                        Type = m.MessageType,
                        MediaType = m.MediaType,
                        Url = m.URL,
                        FileName = m.FileName,
                        Size = m.Size,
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

                    return message;
                });

            var totalMessages = sentSquareMessages.Union(receivedSquareMessages).OrderByDescending((m) => { return m.SentTime; }).Take(limit).ToList<ISquareMessage>();

            return totalMessages;
        }
    }
}
