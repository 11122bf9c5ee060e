/*
 * Holds one announcement message as a flat record whose properties map to stored columns through
 * PersistanceProperty attributes, with MessageID as the key. One constructor flattens an incoming
 * AnnouncementMessageEntry and pulls the sub type, text and title out of its nested Message. The
 * other rebuilds the record from a DataRow read back from storage. Every property setter raises a
 * change notification named after the property, and that name is also its column name.
 */
using System;
using System.ComponentModel;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class AnnouncementPersistanceEntry : NotifyPropertyChangedImpl
    {
        /// <summary>
        /// Requires entry.Message and entry.Message.Contents to be non-null, because the sub type,
        /// text and title are read through them without checks. Each value is assigned through its
        /// property, so each assignment raises its change notification.
        /// </summary>
        public AnnouncementPersistanceEntry(AnnouncementMessageEntry entry)
        {
            MessageID = entry.MessageId;
            SenderID = entry.SenderId;
            ReceiverID = entry.ReceiverId;
            MessageType = entry.MessageType;
            ChatType = entry.ChatType;
            SentTime = entry.SentTime;
            SenderName = entry.SenderName;
            MessageSubType = entry.Message.Type;
            Content = entry.Message.Contents.Text;
            Title = entry.Message.Contents.Title;
        }

        /// <summary>
        /// Every listed column must exist in the row's table, because the DataRow indexer throws
        /// for an unknown name. A column holding DBNull is skipped, so its field keeps its default:
        /// 0 for numbers, string.Empty for text, and the zero value for the two enums.
        /// </summary>
        public AnnouncementPersistanceEntry(System.Data.DataRow data)
        {
            if (data["MessageID"] != DBNull.Value) { MessageID = Convert.ToInt64(data["MessageID"]); }

            if (data["SenderID"] != DBNull.Value) { SenderID = Convert.ToInt64(data["SenderID"]); }
            if (data["ReceiverID"] != DBNull.Value) { ReceiverID = Convert.ToInt64(data["ReceiverID"]); }
            // Enum.Parse takes the column's text, so a stored member name or its numeric form both
            // work, and text matching neither throws ArgumentException. For example, the text "2"
            // yields the MsgType value 2.
            if (data["MessageType"] != DBNull.Value) { MessageType = (MsgType)Enum.Parse(typeof(MsgType), data["MessageType"].ToString()); }
            if (data["ChatType"] != DBNull.Value) { ChatType = (ChatType)Enum.Parse(typeof(ChatType), data["ChatType"].ToString()); }
            if (data["SentTime"] != DBNull.Value) { SentTime = Convert.ToInt64(data["SentTime"]); }
            if (data["SenderName"] != DBNull.Value) { SenderName = Convert.ToString(data["SenderName"]); }
            if (data["MessageSubType"] != DBNull.Value) { MessageSubType = Convert.ToString(data["MessageSubType"]); }
            if (data["Content"] != DBNull.Value) { Content = Convert.ToString(data["Content"]); }
            if (data["Title"] != DBNull.Value) { Title = Convert.ToString(data["Title"]); }
        }

        public override string ToString()
        {
            // Gives a one-line summary such as MessageID: '15' Title : 'x' SenderName : 'y' .
            return string.Format("MessageID: '{0}' Title : '{1}' SenderName : '{2}' ", MessageID, Title, SenderName);
        }

        private long _messageID;
        /// <summary>
        /// IsKey marks MessageID as the record's key column.
        /// </summary>
        [PersistanceProperty("MessageID", IsKey = true)]
        public long MessageID
        {
            get { return _messageID; }
            set { _messageID = value; OnPropertyChanged(new PropertyChangedEventArgs("MessageID")); }
        }


        private long _senderID;
        [PersistanceProperty("SenderID")]
        public long SenderID
        {
            get { return _senderID; }
            set { _senderID = value; OnPropertyChanged(new PropertyChangedEventArgs("SenderID")); }
        }


        private string _senderName = string.Empty;
		[PersistanceProperty("SenderName")]
        public string SenderName
        {
            get { return _senderName; }
            set { _senderName = value; OnPropertyChanged(new PropertyChangedEventArgs("SenderName")); }
        }


        private long _receiverID;
        [PersistanceProperty("ReceiverID")]
        public long ReceiverID
        {
            get { return _receiverID; }
            set { _receiverID = value; OnPropertyChanged(new PropertyChangedEventArgs("ReceiverID")); }
        }
        
        private MsgType _messageType;
        /// <summary>
        /// MessageType and ChatType are written through EnumPersistanceSerializer, and the DataRow
        /// constructor reads them back with Enum.Parse on the column text.
        /// </summary>
        [PersistanceProperty("MessageType", typeof(EnumPersistanceSerializer))]
        public MsgType MessageType
        {
            get { return _messageType; }
            set { _messageType = value; OnPropertyChanged(new PropertyChangedEventArgs("MessageType")); }
        }

        private evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType _chatType;
        [PersistanceProperty("ChatType", typeof(EnumPersistanceSerializer))]
        public evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType ChatType
        {
            get { return _chatType; }
            set { _chatType = value; OnPropertyChanged(new PropertyChangedEventArgs("ChatType")); }
        }


        private long _sentTime;
        [PersistanceProperty("SentTime")]
        public long SentTime
        {
            get { return _sentTime; }
            set { _sentTime = value; OnPropertyChanged(new PropertyChangedEventArgs("SentTime")); }
        }

        private string _messageSubType = string.Empty;
        [PersistanceProperty("MessageSubType")]
        public string MessageSubType
        {
            get { return _messageSubType; }
            set { _messageSubType = value; OnPropertyChanged(new PropertyChangedEventArgs("MessageSubType")); }
        }

        private string _content = string.Empty;
        [PersistanceProperty("Content")]
        public string Content
        {
            get { return _content; }
            set { _content = value; OnPropertyChanged(new PropertyChangedEventArgs("Content")); }
        }


        private string _title = string.Empty;
        [PersistanceProperty("Title")]
        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged(new PropertyChangedEventArgs("Title")); }
        }
    }
}
