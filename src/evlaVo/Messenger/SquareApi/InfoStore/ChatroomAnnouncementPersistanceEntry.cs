/*
 * Represents the current announcement of one chatroom, keyed by ChatroomID. It holds the
 * publisher, the publish time, the notice text and its translation, and a visibility flag
 * serialized through BooleanPersistanceSerializer. Properties carrying PersistanceProperty map to
 * stored columns. Contact and PublishTimeDT carry no attribute and exist only in memory.
 */
using System;
using System.ComponentModel;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.Util;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class ChatroomAnnouncementPersistanceEntry : NotifyPropertyChangedImpl
    {
        private long _chatroomID;


        /// <summary>
        /// Writes the backing fields directly, so no change notifications fire during construction.
        /// MessageID is not set here and stays 0 until it is assigned.
        /// </summary>
        internal ChatroomAnnouncementPersistanceEntry(long chatroomID, long publisher, long publishTime, string noti, string notiTrans, bool isVisible = true)
        {
            this._chatroomID = chatroomID;

            this._publisher = publisher;
            this._publishTime = publishTime;

            this._noti = noti;
            this._notiTrans = notiTrans;

            this._isVisible = isVisible;
        }

        
        /// <summary>
        /// The key is the chatroom rather than the message, which matches the store's
        /// one-announcement-per-chatroom dictionary.
        /// </summary>
        [PersistanceProperty("ChatroomID", IsKey=true)]
        public long ChatroomID
        {
            get { return _chatroomID; }
            set { _chatroomID = value; OnPropertyChanged(new PropertyChangedEventArgs("ChatroomID")); }
        }

        private long _messageID;
        [PersistanceProperty("MessageID")]
        public long MessageID
        {
            get { return _messageID; }
            set { _messageID = value; OnPropertyChanged(new PropertyChangedEventArgs("MessageID")); }
        }


        private bool _isVisible;
        [PersistanceProperty("IsVisible", typeof(BooleanPersistanceSerializer))]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; OnPropertyChanged(new PropertyChangedEventArgs("IsVisible")); }
        }


        private long _publisher;
        [PersistanceProperty("Publisher")]
        public long Publisher
        {
            get { return _publisher; }
            set { _publisher = value; OnPropertyChanged(new PropertyChangedEventArgs("Publisher")); }
        }


        private long _publishTime;
        [PersistanceProperty("PublishTime")]
        public long PublishTime
        {
            get { return _publishTime; }
            set { _publishTime = value; OnPropertyChanged(new PropertyChangedEventArgs("PublishTime")); }
        }

        public IContact Contact { get; set; }

        /// <summary>
        /// Computed on each read from PublishTime through Timestamp.TimestampToDateTime. It has no
        /// backing field, so it raises no change notification of its own when PublishTime changes.
        /// </summary>
        public DateTime PublishTimeDT
        {
            get
            {
                return evlaVo.Messenger.SquareApi.Util.Timestamp.TimestampToDateTime(_publishTime);
            }
        }

        /// <summary>
        /// Stored under the column name NotiMsg, which differs from the property name Noti.
        /// </summary>
        private string _noti;
        [PersistanceProperty("NotiMsg")]
        public string Noti
        {
            get { return _noti; }
            set { _noti = value; OnPropertyChanged(new PropertyChangedEventArgs("NotiMsg")); }
        }


        private string _notiTrans;
        /// <summary>
        /// Holds the translated notice text, passed in as notiTrans and stored under the column
        /// NotiMsgTrans.
        /// </summary>
        [PersistanceProperty("NotiMsgTrans")]
        public string NotiMsgTrans
        {
            get { return _notiTrans; }
            set { _notiTrans = value; OnPropertyChanged(new PropertyChangedEventArgs("NotiMsgTrans")); }
        }
    }
}
