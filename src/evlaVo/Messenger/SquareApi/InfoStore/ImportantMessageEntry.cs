/*
 * Represents a chat message flagged as important, adding a sender, an alarm time and a
 * registration time to the base message entry. Five constructors build it from different sources:
 * an inbox entry, a sent message, a received message, an important-message contents record whose
 * media details are parsed from JSON, or raw fields. The first four pass success true to the base,
 * and the raw one passes its argument through. Each property raises a change notification only
 * when its value really changes, and its PersistanceProperty attribute names the stored column.
 */
using evlaVo.Messenger.SquareApi.Persistance;
using System;
using System.ComponentModel;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Util;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class ImportantMessageEntry : BaseMessageEntry
    {
        private long _sender;
        private long _alarmTime;
        private long _registTime;

        /// <summary>
        /// Only Sender is copied here, so AlarmTime and RegistTime stay 0.
        /// </summary>
        internal ImportantMessageEntry(long chatroomID, InboxEntry inboxEntry)
            : base(chatroomID, inboxEntry, true)
        {
            Sender = inboxEntry.Sender;
        }

        internal ImportantMessageEntry(long chatroomID, SentMessageEntry entry, long alarmTime, long registTime)
            : base(chatroomID, entry.MessageId, entry.MessageType, entry.Content, entry.SentTime, true)
        {
            // A sent message takes its sender from RegistrationInfoStore.SelfUserID rather than
            // from the entry.
            Sender = RegistrationInfoStore.SelfUserID;

            // Media, recall and delete, download, encryption and open-graph state are copied field
            // by field, so a field added to the source entry must also be copied here and in the
            // received-message overload.
            this.MediaType = entry.MediaType;
            this.URL = entry.URL;
            this.FileName = entry.FileName;
            this.Recalled = entry.Recalled;
            this.Deleted = entry.Deleted;
            this.IsDownloaded = entry.IsDownloaded;
            this.DownloadFullPath = entry.DownloadFullPath;
            this.IsEncrypted = entry.IsEncrypted;
            this.IsOpenGraph = entry.IsOpenGraph;
            this.OpenGraphTitle = entry.OpenGraphTitle;
            this.OpenGraphContent = entry.OpenGraphContent;
            this.AlarmTime = alarmTime;
            this.RegistTime = registTime;
        }

        internal ImportantMessageEntry(long chatroomID, ReceivedMessageEntry entry, long alarmTime, long registTime)
            : base(chatroomID, entry.MessageId, entry.MessageType, entry.Content, entry.SentTime, true)
        {
            Sender = entry.Sender;

            this.MediaType = entry.MediaType;
            this.URL = entry.URL;
            this.FileName = entry.FileName;
            this.Recalled = entry.Recalled;
            this.Deleted = entry.Deleted;
            this.IsDownloaded = entry.IsDownloaded;
            this.DownloadFullPath = entry.DownloadFullPath;
            this.IsEncrypted = entry.IsEncrypted;
            this.IsOpenGraph = entry.IsOpenGraph;
            this.OpenGraphTitle = entry.OpenGraphTitle;
            this.OpenGraphContent = entry.OpenGraphContent;
            this.AlarmTime = alarmTime;
            this.RegistTime = registTime;
        }

        /// <summary>
        /// MsgType is stored as an int on the source and is cast to the enum for the base
        /// constructor.
        /// </summary>
        internal ImportantMessageEntry(long chatroomID, ImportantMessageContentsEntry entry, long alarmTime, long registTime)
            : base(chatroomID,entry.MsgId, (MsgType)entry.MsgType, entry.Content, entry.SentTime, true)
        {
            Sender = entry.Sender;
            // Only MEDIA messages have their content parsed, so every other type leaves MediaType,
            // URL, Caption and FileName at their defaults.
            if (entry.MsgType == (int)MsgType.MEDIA)
            {
                MediaChatMessageEntry mediaMessage = JSONString.ParseMediaMessage(entry.Content);

                MediaType = mediaMessage.Media.Type;
                URL = mediaMessage.Media.Url;
                Caption = mediaMessage.Media.Text;
                // When the media type matches a resource string, FileName is formatted from set
                // id, emoticon name and file name. Otherwise Info wins if it is non-empty, so Info
                // "" with FileName "a.jpg" gives "a.jpg".
                if (MediaType == Presence2.StringResources.ReadPrefixedString(53028))
                {
                    FileName = string.Format(Presence2.StringResources.ReadPrefixedString(53045), mediaMessage.Media.SetID, mediaMessage.Media.EmoticonName, mediaMessage.Media.FileName);
                }
                else
                {
                    FileName = string.IsNullOrEmpty(mediaMessage.Media.Info) ? mediaMessage.Media.FileName : mediaMessage.Media.Info;
                }

            }
            this.AlarmTime = alarmTime;
            this.RegistTime = registTime;
        }

        /// <summary>
        /// Sender and AlarmTime are not set and keep 0.
        /// </summary>
        internal ImportantMessageEntry(long chatroomId, long messageId, MsgType msgType, string content, long sentTime, bool success, long registTime)
            : base(chatroomId, messageId, msgType, content, sentTime, success)
        {
            this.RegistTime = registTime;
        }

        [PersistanceProperty("Sender")]
        public long Sender
        {
            get
            {
                return _sender;
            }
            set
            {
                // Because the field starts at 0, assigning 0 in a constructor raises no event, and
                // repeating a value never raises one either.
                if (_sender != value)
                {
                    _sender = value;
                    // The property name passed to the event comes from a resource string, so
                    // listeners must match that text.
                    OnPropertyChanged(new PropertyChangedEventArgs(Presence2.StringResources.ReadPrefixedString(53132)));
                }
            }
        }

        [PersistanceProperty("AlarmTime")]
        public long AlarmTime
        {
            get
            {
                return _alarmTime;
            }
            set
            {
                if (_alarmTime != value)
                {
                    _alarmTime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(Presence2.StringResources.ReadPrefixedString(53156)));
                }
            }
        }

        [PersistanceProperty("RegistTime")]
        public long RegistTime
        {
            get
            {
                return _registTime;
            }
            set
            {
                if (_registTime != value)
                {
                    _registTime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(Presence2.StringResources.ReadPrefixedString(53175)));
                }
            }
        }
    }
}
