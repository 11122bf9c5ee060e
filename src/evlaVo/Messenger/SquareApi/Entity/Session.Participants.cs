/*
 * Keeps a session's participant list and event subscriptions consistent across threads, and
 * creates sessions. Each custom event accessor swaps its delegate field through a lock-free
 * compare-and-swap loop. Participant additions take _participantCollectionLock, add only ids the
 * session lacks and persist the session, and collection changes refresh the Participants snapshot
 * under that same lock. Create normalizes member ids, fills the new session, then registers it
 * with ChatroomStore, handing back the stored session if registration is refused. AllowChat sends
 * its session request at most once per session object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.Collections.Concurrent;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Enumeration;

namespace evlaVo.Messenger.SquareApi.Entity
{
    internal partial class Session : NotifyPropertyChangedImpl, IConference, ISession, IMonologue
    {
        //
        // Events
        //
        event MessageReadAckChangedEventHandler _messageReadAckChanged
        {
            // Every accessor in this block goes through UpdateHandler, so concurrent subscribe and
            // unsubscribe calls cannot overwrite each other and lose a handler.
            add { UpdateHandler(ref messageReadAckChangedHandler, value, true); }
            remove { UpdateHandler(ref messageReadAckChangedHandler, value, false); }
        }
        event SendMonologueMessageDoneEventHandler _monologueSendImMessageDone
        {
            add { UpdateHandler(ref monologueMessageDoneHandler, value, true); }
            remove { UpdateHandler(ref monologueMessageDoneHandler, value, false); }
        }
        event VChatStatusUpdateEventHandler _vChatStatusUpdated
        {
            add { UpdateHandler(ref vChatStatusUpdateHandler, value, true); }
            remove { UpdateHandler(ref vChatStatusUpdateHandler, value, false); }
        }
        event VChatStartEventHandler _vchatStart
        {
            add { UpdateHandler(ref vChatStart, value, true); }
            remove { UpdateHandler(ref vChatStart, value, false); }
        }
        event VChatCancelEventHandler _vchatCancel
        {
            add { UpdateHandler(ref vChatCancel, value, true); }
            remove { UpdateHandler(ref vChatCancel, value, false); }
        }
        event VChatEndEventHandler _vchatEnd
        {
            add { UpdateHandler(ref vChatEnd, value, true); }
            remove { UpdateHandler(ref vChatEnd, value, false); }
        }
        event EventHandler _vchatEnterMirrorDevice
        {
            add { UpdateHandler(ref vChatEnterMirrorDevice, value, true); }
            remove { UpdateHandler(ref vChatEnterMirrorDevice, value, false); }
        }
        event VChatRejectEventHandler _vchatReject
        {
            add { UpdateHandler(ref vChatReject, value, true); }
            remove { UpdateHandler(ref vChatReject, value, false); }
        }
        event VChatChangeEventHandler _vchatChange
        {
            add { UpdateHandler(ref vChatChange, value, true); }
            remove { UpdateHandler(ref vChatChange, value, false); }
        }
        event EventHandler _vchatVCStatusUpdated
        {
            // Subscribers to this event are kept in chatroomNotifiedHandler, not in a field named
            // after the event.
            add { UpdateHandler(ref chatroomNotifiedHandler, value, true); }
            remove { UpdateHandler(ref chatroomNotifiedHandler, value, false); }
        }
        event ChatRoomTypeChangedEventHandler _chatRoomTypeChanged
        {
            add { UpdateHandler(ref chatRoomTypeChangedHandler, value, true); }
            remove { UpdateHandler(ref chatRoomTypeChangedHandler, value, false); }
        }
        event ImportantMsgRequestDoneEventHandler _importantMsgRequestDone
        {
            add { UpdateHandler(ref importantMsgRequestDoneHandler, value, true); }
            remove { UpdateHandler(ref importantMsgRequestDoneHandler, value, false); }
        }
        event ReactionEmojiChangedEventHandler _reactionEmojiChanged
        {
            add { UpdateHandler(ref reactionEmojiChangedHandler, value, true); }
            remove { UpdateHandler(ref reactionEmojiChangedHandler, value, false); }
        }

        /// <summary>
        /// Reads the field, builds the combined or reduced delegate, and stores it only if the
        /// field still holds the value that was read; if another thread changed it meanwhile, the
        /// loop retries from the newer value. Removing the last handler yields null, so an event
        /// with no subscribers has a null field.
        /// </summary>
        private static void UpdateHandler<T>(ref T handler, T value, bool subscribe) where T : class
        {
            T current = handler;
            T previous;
            do
            {
                previous = current;
                T updated = (subscribe
                    ? Delegate.Combine(previous as Delegate, value as Delegate)
                    : Delegate.Remove(previous as Delegate, value as Delegate)) as T;
                // CompareExchange returns what the field held before the call; a result equal to
                // previous means the swap took effect and the loop ends.
                current = Interlocked.CompareExchange(ref handler, updated, previous);
            }
            while ((object)current != (object)previous);
        }




        //
        //  Event Handlers
        //
        private void Participants_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // A fresh list is copied under the lock, so readers of Participants hold a stable
            // snapshot while the underlying collection keeps changing.
            lock (_participantCollectionLock)
            {
                Participants = _participants.ToList();
            }
            // The notification is raised after the lock is released, so property-changed handlers
            // never run while the participant lock is held.
            this.OnPropertyChanged(new PropertyChangedEventArgs("Participants"));
        }

        void pMsgTimeStamp_CollectionChanged(object sender, EventArgs e)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs("LocalMessageList"));
        }


        //
        // Methods
        //


        private void UpdateParticipantProfile()
        {
            try
            {
                // Works on the snapshot read once here, so concurrent participant changes do not
                // disturb the loop.
                var list = Participants;
                List<long> listForUpdatingProfile = new List<long>();

                foreach (IParticipant p in list)
                {
                    var c = p.Contact as Contact;
                    if (c != null)
                    {
                        // User ids 0 and -100 are never sent for a profile refresh.
                        if (c._userID != 0 && c._userID != -100)
                        {
                            // A profile is requested only when the contact lacks a local name or a
                            // Uri.
                            if (string.IsNullOrEmpty(c.LocalName) || string.IsNullOrEmpty(c.Uri))
                            {
                                listForUpdatingProfile.Add(c._userID);
                            }
                        }
                    }
                }
                if (listForUpdatingProfile.Count > 0)
                {

                    var sb = new StringBuilder("GetMultipleProfile ");
                    foreach (var il in listForUpdatingProfile)
                    {
                        sb.AppendFormat("{0}, ", il);
                    }
                    AppLog.Info(sb.ToString());
                    // For OPEN chatrooms the chatroom id is passed along; every other room type
                    // passes 0.
                    var r = SingletonLazy<SquareApiManager>.Instance.GetMultipleProfile(listForUpdatingProfile, ChatroomType == ChatType.OPEN ? ChatroomID : 0);
                }

            }
            catch
            {

            }

        }

        /// <summary>
        /// Returns only the participants created by this call. Ids already in the session are
        /// skipped, and Except also drops repeated ids: for userIDs {5, 7, 7, 9} with 7 already
        /// present, only 5 and 9 are added.
        /// </summary>
        internal IEnumerable<Participant> AddMultipleParticipant(IEnumerable<long> userIDs, bool needGetContact = true)
        {
            List<Participant> participants = new List<Participant>();
            AppLog.Debug("started");
            lock (_participantCollectionLock)
            {
                var existingParticipants = this.FindMultipleParticipant(userIDs);
                // Except is lazy, so this sequence is recomputed at each enumeration below, each
                // time inside the lock.
                var nonExistingParticipantIDs = userIDs.Except(existingParticipants.Select(p => p._userID));


                if (needGetContact == true)
                {
                    // Contacts for the new ids are fetched before participants are created; the
                    // chatroom id is passed only for OPEN rooms.
                    var contacts = GroupAndContactStore.GetMultipleContact(nonExistingParticipantIDs, true, ChatroomType == ChatType.OPEN ? ChatroomID : 0);
                    foreach (var id in nonExistingParticipantIDs)
                    {
                        var p = Participant.Create(id, this);
                        participants.Add(p);
                        this.ParticipantCollection.Add(p);
                    }

                    // The session is persisted only when at least one new id was found.
                    if (nonExistingParticipantIDs.Count() > 0)
                    {
                        this.PersistProperties();
                    }
                }
                else
                {
                    // Without needGetContact, ids come from the filtered list and only ids with a
                    // contact already in the local store are added.
                    foreach (var id in nonExistingParticipantIDs)
                    {
                        // Ids with no contact in the local store are skipped, so the returned list
                        // can be shorter than nonExistingParticipantIDs.
                        var contact = GroupAndContactStore.FindContact(id);

                        if (contact != null)
                        {
                            var p = Participant.Create(contact, this);
                            participants.Add(p);
                            this.ParticipantCollection.Add(p);
                        }

                    }

                }
            }

            AppLog.Debug("finished");

            return participants;
        }
        /// <summary>
        /// Same flow as the id-based overload, but contacts are built from the supplied member
        /// infos instead of being looked up by id alone.
        /// </summary>
        internal IEnumerable<Participant> AddMultipleParticipant(IEnumerable<SessionMemberInfo> memberInfos)
        {
            var userIDs = memberInfos.Select(infos => { return infos.UserID; });

            List<Participant> participants = new List<Participant>();
            AppLog.Debug("started");
            lock (_participantCollectionLock)
            {
                var existingParticipants = this.FindMultipleParticipant(userIDs);
                var nonExistingParticipantIDs = userIDs.Except(existingParticipants.Select(p => p._userID));


                // Only the infos of members not yet in the session are handed to the contact
                // store.
                var infos = memberInfos.Where(n => nonExistingParticipantIDs.Contains(n.UserID));
                var contacts = GroupAndContactStore.GetMultipleContact(infos, true);


                foreach (var id in nonExistingParticipantIDs)
                {
                    var p = Participant.Create(id, this);
                    participants.Add(p);
                    this.ParticipantCollection.Add(p);
                }

                if (nonExistingParticipantIDs.Count() > 0)
                {
                    this.PersistProperties();
                }
            }

            AppLog.Debug("finished");

            return participants;
        }


        /// <summary>
        /// Chatroom ids 0 and 100 report SUCCESS at once with no request. The flag below is set
        /// under _allowChatLock before the request goes out, so concurrent and later calls also
        /// report SUCCESS without sending. The flag is not reset here, whatever the request
        /// returns.
        /// </summary>
        public TcpResultCode AllowChat(bool needMemberList)
        {
            if (_chatroomID == 0 ||
                _chatroomID == 100)
            {
                return TcpResultCode.SUCCESS;
            }

            lock (_allowChatLock)
            {
                if (_allowChatRequested == true)
                {
                    AppLog.Info("Request alloc chat already sent this chatroom:{0}", ChatroomID);
                    return TcpResultCode.SUCCESS;
                }
                _allowChatRequested = true;
            }
            AppLog.Info("Request alloc chat start ({0}, {1}, {2})", ChatroomID, SquareApiManager.CurrentState, needMemberList);

            // The request runs outside _allowChatLock, so other callers are not blocked while it
            // waits.
            var r = SingletonLazy<SquareApiManager>.Instance.ExecuteSessionRequest(this, true, 500, true, needMemberList, true);

            AppLog.Info("Request alloc chat end ({0}, {1})", ChatroomID, r);
            return r;
        }


        /// <summary>
        /// Fills the mandatory values first, then adds participants, then registers the session. A
        /// chatroom id of 0 is never registered.
        /// </summary>
        internal static Session Create(ChatType type, long chatroomID, IEnumerable<long> memberIDs, long ownerID, string title = "", string myNickname = "", bool isAlramOn = true)
        {
            Session room = new Session();

            // Mandatory values
            room.IsUseAlarm = isAlramOn;
            room.ChatroomType = type;
            room.Type = GetSessionType(type);
            room.ChatroomID = chatroomID;
            room.Owner = ownerID;

            room.OriginTitle = title;
            room.Nickname = myNickname;

            room.IsFavorite = false;
            if (memberIDs != null)
            {
                // Duplicates are removed first, then id 100 is mapped to the local member id and
                // id 0 is dropped. For example, {100, 0, 42, 42} becomes {MemberID, 42}. If
                // MemberID was also listed, the repeat that mapping creates is removed later by
                // the Except in AddMultipleParticipant.
                List<long> idList = memberIDs.Distinct().Select(id => { return id == 100 ? GroupAndContactStore.MemberID : id; }).Where(id => { return id != 0; }).ToList();
                // Uses the default needGetContact of true, so contacts are fetched for every new
                // id.
                room.AddMultipleParticipant(idList);
            }

            if(room.ChatroomID != 0)
            {
                // When the store refuses the new session, the session already stored under this
                // chatroom id is returned instead, and the room built above is dropped.
                if(!ChatroomStore.AddChatroom(room))
                {
                    room = ChatroomStore.FindSession(room.ChatroomID);
                }
            }
           
 
            return room;
         }
    }
}
