/*
 * Extends the base message record for outgoing messages with the list of users who acknowledged it
 * and a reserved time. AddAckedUser and RemoveAckedUser change that list under a private lock.
 * Each change raises PropertyChanged for AckedUsers through the collection handler. ToMessage
 * turns the entry into the outgoing message model, resolving acknowledged user IDs to contacts and
 * the stored timestamp to a DateTime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class SentMessageEntry : BaseMessageEntry
    {
        /// <summary>
        /// Makes the check-then-change steps in AddAckedUser and RemoveAckedUser run one caller at
        /// a time; the setter and ToMessage do not take this lock.
        /// </summary>
        private object _ackedUsersLock = new object();

        private ObservableCollection<long> _ackedUsers = new ObservableCollection<long>();
        [PersistanceProperty("AckedUsers", typeof(JsonPersistanceSerializer<ObservableCollection<long>>))]
        public ObservableCollection<long> AckedUsers
        {
            get
            {
                return _ackedUsers;
            }
            set
            {
                // The old list is detached before being replaced so it stops notifying this entry;
                // reassigning the same list still ends with one handler.
                if(_ackedUsers != null)
                {
                    _ackedUsers.CollectionChanged -= new NotifyCollectionChangedEventHandler(AckedUsers_CollectionChanged);
                }

                _ackedUsers = value;
                OnPropertyChanged(new PropertyChangedEventArgs("AckedUsers"));

                if (_ackedUsers != null)
                {
                    _ackedUsers.CollectionChanged += new NotifyCollectionChangedEventHandler(AckedUsers_CollectionChanged);
                }
            }
        }

        /// <summary>
        /// Set only by the inbox constructor; the value-based constructor leaves it at 0.
        /// </summary>
        private long _reservedTime;
        [PersistanceProperty("ReservedTime")]
        public long ReservedTime
        {
            get
            {
                return _reservedTime;
            }

            set
            {
                if (_reservedTime != value)
                {
                    _reservedTime = value; OnPropertyChanged(new PropertyChangedEventArgs("ReservedTime"));
                }
            }
        }

        private void AckedUsers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("AckedUsers"));
        }

        /// <summary>
        /// The success argument is passed on to the base.
        /// </summary>
        internal SentMessageEntry(long chatroomId, long messageId, MsgType msgType, string content, long sentTime, bool success)
            : base(chatroomId, messageId, msgType, content, sentTime, success)
        {
            // The field initializer bypasses the setter, so the handler is attached here, once per
            // constructor.
            AckedUsers.CollectionChanged += new NotifyCollectionChangedEventHandler(AckedUsers_CollectionChanged);
        }

        internal SentMessageEntry(long chatroomId, InboxEntry inboxEntry, bool success)
            : base(chatroomId, inboxEntry, success)
        {
            ReservedTime = inboxEntry.ReservedTime;
            // Attached after ReservedTime is copied, for the same reason as in the other
            // constructor.
            AckedUsers.CollectionChanged += new NotifyCollectionChangedEventHandler(AckedUsers_CollectionChanged);

            if (inboxEntry.HasMsgKey)
            {
                MsgKey = inboxEntry.MsgKey;
            }
        }

        /// <summary>
        /// Returns true only when the ID was actually added. Zero is rejected and a duplicate
        /// returns false, so each user appears at most once as long as every add goes through here.
        /// The Add call raises CollectionChanged, and therefore PropertyChanged, while the lock is
        /// still held.
        /// </summary>
        internal bool AddAckedUser(long userID)
        {
            if (userID == 0)
            {
                return false;
            }

            lock (_ackedUsersLock)
            {
                if (AckedUsers.Contains(userID))
                {
                    return false;
                }
                AckedUsers.Add(userID);
                return true;
            }
        }

        /// <summary>
        /// Returns true whenever the ID was present before removal; a zero ID or an absent ID gives
        /// false.
        /// </summary>
        internal bool RemoveAckedUser(long userID)
        {
            if (userID == 0)
            {
                return false;
            }

            lock (_ackedUsersLock)
            {
                if (!AckedUsers.Contains(userID))
                {
                    return false;
                }
                bool isRemoved = AckedUsers.Remove(userID);
                return true;
            }
        }

        /// <summary>
        /// Builds an outgoing Entity.Message with Direction Out and, as Sender, the SelfContact of
        /// the SquareApiManager singleton. SentTime goes through Timestamp.TimestampToDateTime, and
        /// each acknowledged ID is looked up with GroupAndContactStore.GetContact into a new list.
        /// </summary>
        internal Model.ISquareMessage ToMessage()
        {
            return new Entity.Message()
            {
                Direction = Model.MessageDirection.Out,
                MessageId = this.MessageId,
                Sender = Utility.Helper.Pattern.SingletonLazy<SquareApiManager>.Instance.SelfContact,
                Content = this.Content,
                Type = this.MessageType,
                MediaType = this.MediaType,
                Url = this.URL,
                FileName = this.FileName,
                Size = this.Size,
                SentTime = Util.Timestamp.TimestampToDateTime(this.SentTime),
                Recalled = this.Recalled,
                AckedUsers = this.AckedUsers.Select(u => GroupAndContactStore.GetContact(u)).ToList<Model.IContact>(),
                Success = this.Success,
                IsDownloaded = this.IsDownloaded,
                DownloadFullPath = this.DownloadFullPath,
                IsOpenGraph = this.IsOpenGraph,
                OpenGraphTitle = this.OpenGraphTitle,
                OpenGraphContent = this.OpenGraphContent,
                ReserveTime = this.ReservedTime,
                Caption = this.Caption,
                MsgKey = this.MsgKey,
                Reactions = this.ReactionJson,
            };
        }
    }
}
