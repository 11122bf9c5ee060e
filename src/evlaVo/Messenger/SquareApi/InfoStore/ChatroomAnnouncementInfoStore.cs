/*
 * Keeps the latest announcement of each chatroom in one static dictionary keyed by chatroom ID,
 * shared by all callers. Save turns an HTTP notice response into an entry, and Load fills the
 * dictionary from stored entries. The other methods read, replace, hide or remove one chatroom's
 * entry, so a chatroom holds at most one announcement.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    internal class ChatroomAnnouncementInfoStore : BaseHttpInfoStore<MsgCtxChatNoticeResponseEntry>
    {
        private static PersistanceConcurrentDictionary<long, ChatroomAnnouncementPersistanceEntry> _chatroomAnnouncementStorage = new PersistanceConcurrentDictionary<long, ChatroomAnnouncementPersistanceEntry>();
       
        internal static PersistanceConcurrentDictionary<long, ChatroomAnnouncementPersistanceEntry> ChatroomAnnouncementStorage
        {
            get
            {
                return _chatroomAnnouncementStorage;
            }
        }


        internal override void Save(MsgCtxChatNoticeResponseEntry resultEntry)
        {
            // A null response, or one with no messages, stores nothing. Otherwise only the first
            // message is kept, and any later messages in the same response are ignored.
            if(null != resultEntry){

                if(resultEntry.Messages.Count() > 0){
                    MsgCtxChatNoticeResponseEntry.InternalMessage anMessage = resultEntry.Messages.FirstOrDefault();
                    AddChatroomAnnouncement(resultEntry.Chatroomid, anMessage.SenderId, anMessage.Timestamp, anMessage.Content, anMessage.ContentTrans);

                }
            

            }
            
        }




        internal static void Load(List<ChatroomAnnouncementPersistanceEntry> entryList)
        {
            if (entryList != null)
            {
                foreach (ChatroomAnnouncementPersistanceEntry ann in entryList)
                {
                    _chatroomAnnouncementStorage.Add(ann.ChatroomID, ann);
                }
            }
        }

        internal static void AddChatroomAnnouncement(long chatroomID, long publisher, long publishTime, string noti, string notiTrans)
        {
            var len = new ChatroomAnnouncementPersistanceEntry(chatroomID, publisher, publishTime, noti, notiTrans, true);
            // The indexer assignment replaces any earlier announcement for the chatroom, and the
            // new entry always starts visible.
            ChatroomAnnouncementStorage[len.ChatroomID] = len;
        }


        internal static void ChangeChatroomAnnouncementVisible(long chatroomID, bool isVisible)
        {
            ChatroomAnnouncementPersistanceEntry targetAnn;
            // An unknown chatroom ID is ignored. Otherwise the flag changes in place and the entry
            // is persisted again.
            if (ChatroomAnnouncementStorage.TryGetValue(chatroomID, out targetAnn))
            {
                targetAnn.IsVisible = isVisible;
                targetAnn.PersistProperties();
            }
        }

       

        internal static ChatroomAnnouncementPersistanceEntry GetChatroomAnnouncement(long chatroomID)
        {
            ChatroomAnnouncementPersistanceEntry ann;
            bool a = ChatroomAnnouncementStorage.TryGetValue(chatroomID,out ann);
            // Returns null when the chatroom has no announcement, because TryGetValue leaves the
            // out value at its default.
            return ann;
        }

        internal static void RemoveChatroomAnnouncemet(long chatroomID)
        {
            if (ChatroomAnnouncementStorage.ContainsKey(chatroomID))
            {
                ChatroomAnnouncementStorage.Remove(chatroomID);
            }
        }

       
    }
}
