using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.Util;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    /// <summary>
    /// The last synchronized message of a chat room.
    /// </summary>
    public class MessageSyncEntry : INotifyPropertyChanged
    {
        #region Constructor

        /// <summary>
        /// Internal so entries come only from within this library. Every setter below raises
        /// PropertyChanged, even when the value does not change.
        /// </summary>
        internal MessageSyncEntry(
            long chatroomID,
            long lastSyncMessageID,
            string content,
            long senderID,
            long lastSyncMessageTimestamp,
            bool hasMore)
        {
            ChatroomID = chatroomID;
            LastSyncMessageID = lastSyncMessageID;
            LastSyncMessageTimestamp = lastSyncMessageTimestamp;
            Content = content;
            SenderID = senderID;
            HasMore = hasMore;
        }

        #endregion

        #region property

        private long _chatroomID;

        /// <summary>
        ///   The ID of chat room which this message belongs to.
        /// </summary>
        [PersistanceProperty("ChatroomID", IsKey = true)]
        public long ChatroomID
        {
            get { return _chatroomID; }
            set
            {
                _chatroomID = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ChatroomID"));
            }
        }

        private long _lastSyncMessageID;

        /// <summary>
        ///   The message id of chat room which last time message send or received;
        /// </summary>
        [PersistanceProperty("LastSyncMessageID")]
        public long LastSyncMessageID
        {
            get { return _lastSyncMessageID; }
            set
            {
                _lastSyncMessageID = value;
                OnPropertyChanged(new PropertyChangedEventArgs("LastSyncMessageID"));
            }
        }

        private string _content;

        /// <summary>
        ///   The content of the messages in the chat room.
        /// </summary>
        [PersistanceProperty("Content")]
        public string Content
        {
            get { return _content; }
            set
            {
                _content = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Content"));
            }
        }

        private long _senderID;

        /// <summary>
        ///   The sender ID of chat room which last time message send or received;
        /// </summary>
        [PersistanceProperty("SenderID")]
        public long SenderID
        {
            get { return _senderID; }
            set
            {
                _senderID = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SenderID"));
            }
        }

        private long _lastSyncMessageTimestamp;

        /// <summary>
        ///   The timestamp of certain message. Caution: It should be UTC millisecond.
        /// </summary>
        [PersistanceProperty("LastSyncMessageTimestamp")]
        public long LastSyncMessageTimestamp
        {
            get { return _lastSyncMessageTimestamp; }
            set
            {
                _lastSyncMessageTimestamp = value;
                OnPropertyChanged(new PropertyChangedEventArgs("LastSyncMessageTimestamp"));
            }
        }

        /// <summary>
        ///   LastSyncMessageTimestamp in DateTime format.
        /// </summary>
        public DateTime LastSyncMessageDateTime
        {
            get { return Timestamp.TimestampToDateTime(LastSyncMessageTimestamp); }
        }

        private bool _hasMore;

        /// <summary>
        ///   The flag which indicate whether the certain chat room has more messages.
        /// </summary>
        [PersistanceProperty("HasMore", typeof (BooleanPersistanceSerializer))]
        public bool HasMore
        {
            get { return _hasMore; }
            set
            {
                _hasMore = value;
                OnPropertyChanged(new PropertyChangedEventArgs("HasMore"));
            }
        }

        #endregion

        #region INotifyPropertyChanged implement

        /// <summary>
        /// Backing delegate for the explicit event accessors. It is null until the first handler
        /// subscribes.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// INotifyPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raise property changed event.
        /// </summary>
        /// <param name="e">Event argument.</param>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers the delegate is null, so the check is needed to avoid a
            // NullReferenceException.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, e);
            }
        }

        #endregion
    }
}
