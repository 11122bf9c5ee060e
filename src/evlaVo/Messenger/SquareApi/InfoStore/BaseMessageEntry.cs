/*
 * Holds one chat message as an observable, persistable record that the received and sent message
 * types build on. Every scalar property raises PropertyChanged only when its value actually
 * changes. Each property carries a PersistanceProperty name and, where needed, a serializer type
 * for storage. The two collection properties also raise PropertyChanged when their contents
 * change, by moving a CollectionChanged handler whenever the collection instance is replaced. Two
 * constructors fill the record either from loose values or from an InboxEntry, and for media
 * messages both parse the JSON content to derive caption, media type, URL, size and a file name.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility.HtmlParser;

namespace evlaVo.Messenger.SquareApi.InfoStore
{
    /// <summary>
    /// ReceivedMessageEntry and SentMessageEntry derive from this class and call the same
    /// OnPropertyChanged for their own properties.
    /// </summary>
    public class BaseMessageEntry : NotifyPropertyChangedImpl
    {
        private bool _deleted;

        /// <summary>
        /// Stored through BooleanPersistanceSerializer; every bool property in this class and its
        /// two subclasses uses the same serializer.
        /// </summary>
        [PersistanceProperty("Deleted", typeof(BooleanPersistanceSerializer))]
        public bool Deleted
        {
            get { return _deleted; }
            set
            {
                // The equality guard means assigning the current value raises no event, so setting
                // a field to its default (false or 0) on a fresh object notifies nobody.
                if (_deleted != value)
                {
                    _deleted = value; OnPropertyChanged(new PropertyChangedEventArgs("Deleted"));
                }
            }
        }

        private long _chatroomId;
        [PersistanceProperty("ChatroomId")]
        public long ChatroomId
        {
            get { return _chatroomId; }
            set
            {
                if (_chatroomId != value)
                {
                    _chatroomId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChatroomId"));
                }
            }
        }

        private string _content;
        /// <summary>
        /// Content is the only property persisted through EncryptStringPersistanceSerializer. For
        /// media messages it holds the raw JSON text, and for text-like inbox messages it holds the
        /// unzipped message.
        /// </summary>
        [PersistanceProperty("Content", typeof(EncryptStringPersistanceSerializer))]
        public string Content
        {
            get { return _content; }
            set
            {
                // String != compares by value, so assigning an equal but distinct string instance
                // does not raise PropertyChanged.
                if (_content != value)
                {
                    _content = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Content"));
                }
            }
        }

        private long _messageId;
        /// <summary>
        /// MessageId is the only property in these classes marked IsKey for persistence.
        /// </summary>
        [PersistanceProperty("MessageId", IsKey=true)]
        public long MessageId
        {
            get { return _messageId; }
            set
            {
                if (_messageId != value)
                {
                    _messageId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("MessageId"));
                }
            }
        }

        private long _msgKey;
        /// <summary>
        /// Neither base constructor sets MsgKey, so it stays 0 unless a subclass copies it from an
        /// InboxEntry that reports HasMsgKey.
        /// </summary>
        [PersistanceProperty("MsgKey")]
        public long MsgKey
        {
            get { return _msgKey;}
            set
            {
                if (_msgKey != value)
                {
                    _msgKey = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("MsgKey"));
                }
            }
        }

        private MsgType _messageType;
        /// <summary>
        /// Stored through EnumPersistanceSerializer; in both constructors this type selects the
        /// branch that fills Content and the media fields.
        /// </summary>
        [PersistanceProperty("MessageType", typeof(EnumPersistanceSerializer))]
        public MsgType MessageType
        {
            get
            {
                return _messageType;
            }
            set
            {
                if (_messageType != value)
                {
                    _messageType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("MessageType"));
                }
            }
        }

        private string _mediaType;
        /// <summary>
        /// Filled from the parsed media JSON, where the literal "emoticon" switches FileName to its
        /// set, name and file form. Text-like inbox messages set it to an empty string, and every
        /// other non-media type leaves it null.
        /// </summary>
        [PersistanceProperty("MediaType")]
        public string MediaType
        {
            get
            {
                return _mediaType;
            }
            set
            {
                if (_mediaType != value)
                {
                    _mediaType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("MediaType"));
                }
            }
        }

        private string _url;
        [PersistanceProperty("URL")]
        public string URL
        {
            get
            {
                return _url;
            }
            set
            {
                if (_url != value)
                {
                    _url = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("URL"));
                }
            }
        }

        private string _fileName;
        /// <summary>
        /// For media messages FileName is derived from several media fields, following the rules in
        /// the constructors below, rather than copied from one.
        /// </summary>
        [PersistanceProperty("FileName")]
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                if (_fileName != value)
                {
                    _fileName = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("FileName"));
                }
            }
        }

        private long _size;
        /// <summary>
        /// Copied from Media.Size of the parsed JSON; text-like inbox messages set it to 0, and
        /// other non-media types leave it at the default 0.
        /// </summary>
        [PersistanceProperty("Size")]
        public long Size
        {
            get
            {
                return _size;
            }
            set
            {
                if (_size != value)
                {
                    _size = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Size"));
                }
            }
        }

        private long _sentTime;
        /// <summary>
        /// Kept as a raw long; SentMessageEntry.ToMessage converts it with
        /// Timestamp.TimestampToDateTime when building the outgoing model.
        /// </summary>
        [PersistanceProperty("SentTime")]
        public long SentTime
        {
            get
            {
                return _sentTime;
            }
            set
            {
                if (_sentTime != value)
                {
                    _sentTime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SentTime"));
                }
            }
        }

        private bool _success;
        /// <summary>
        /// Taken from the constructor argument; ReceivedMessageEntry passes true from both of its
        /// constructors.
        /// </summary>
        [PersistanceProperty("Success", typeof(BooleanPersistanceSerializer))]
        public bool Success
        {
            get
            {
                return _success;
            }
            set
            {
                if (_success != value)
                {
                    _success = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Success"));
                }
            }
        }

        private bool _recalled;
        /// <summary>
        /// Both constructors assign false to Recalled, IsEncrypted and IsOpenGraph, which are
        /// already the defaults, so those assignments raise no events.
        /// </summary>
        [PersistanceProperty("Recalled", typeof(BooleanPersistanceSerializer))]
        public bool Recalled
        {
            get
            {
                return _recalled;
            }
            set
            {
                if (_recalled != value)
                {
                    _recalled = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Recalled"));
                }
            }
        }

        private bool _isDownloaded;
        /// <summary>
        /// No constructor sets IsDownloaded or DownloadFullPath, so they start as false and null
        /// and change only through later assignment.
        /// </summary>
        [PersistanceProperty("IsDownloaded", typeof(BooleanPersistanceSerializer))]
        public bool IsDownloaded
        {
            get
            {
                return _isDownloaded;
            }
            set
            {
                if (_isDownloaded != value)
                {
                    _isDownloaded = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsDownloaded"));
                }
            }
        }

        private string _downloadFullPath;
        [PersistanceProperty("DownloadFullPath")]
        public string DownloadFullPath
        {
            get
            {
                return _downloadFullPath;
            }
            set
            {
                if (_downloadFullPath != value)
                {
                    _downloadFullPath = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DownloadFullPath"));
                }
            }
        }

        private bool _isEncrypted;
        [PersistanceProperty("IsEncrypted", typeof(BooleanPersistanceSerializer))]
        public bool IsEncrypted
        {
            get
            {
                return _isEncrypted;
            }
            set
            {
                if (_isEncrypted != value)
                {
                    _isEncrypted = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsEncrypted"));
                }
            }
        }

        private bool _isOpenGraph;

        [PersistanceProperty("IsOpenGraph", typeof(BooleanPersistanceSerializer))]
        public bool IsOpenGraph
        {
            get
            {
                return _isOpenGraph;
            }
            set
            {
                if (_isOpenGraph != value)
                {
                    _isOpenGraph = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsOpenGraph"));
                }
            }
        }

        private string _openGraphTitle;
        /// <summary>
        /// OpenGraphTitle and OpenGraphContent are likewise left null by both constructors.
        /// </summary>
        [PersistanceProperty("OpenGraphTitle")]
        public string OpenGraphTitle
        {
            get
            {
                return _openGraphTitle;
            }
            set
            {
                if (_openGraphTitle != value)
                {
                    _openGraphTitle = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("OpenGraphTitle"));
                }
            }
        }

        private string _openGraphContent;
        [PersistanceProperty("OpenGraphContent")]
        public string OpenGraphContent
        {
            get
            {
                return _openGraphContent;
            }
            set
            {
                if (_openGraphContent != value)
                {
                    _openGraphContent = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("OpenGraphContent"));
                }
            }
        }

        private string _caption;
        /// <summary>
        /// Caption is filled only from Media.Text of a parsed media message; the text branch of the
        /// inbox constructor does not touch it, so it stays null there.
        /// </summary>
        [PersistanceProperty("Caption")]
        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                if (_caption != value)
                {
                    _caption = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Caption"));
                }
            }
        }

        /// <summary>
        /// The field initializer does not run the setter, so no change handler is attached yet; the
        /// constructors reassign the property to attach it.
        /// </summary>
        private ObservableCollection<long> _mentionedUserIdsList = new ObservableCollection<long>();

        /// <summary>
        /// Persisted as JSON through JsonPersistanceSerializer.
        /// </summary>
        [PersistanceProperty("MentionedUserIdsList", typeof(JsonPersistanceSerializer<ObservableCollection<long>>))]
        public ObservableCollection<long> MentionedUserIdsList
        {
            get
            {
                return _mentionedUserIdsList;
            }
            set
            {
                // The old instance is detached first so a discarded list no longer raises events
                // for this entry. Detaching and then attaching means reassigning the same instance
                // still leaves exactly one handler.
                if (_mentionedUserIdsList != null)
                {
                    _mentionedUserIdsList.CollectionChanged -= new NotifyCollectionChangedEventHandler(MentionUserIds_CollectionChanged);
                }

                _mentionedUserIdsList = value;
                // Unlike the scalar setters there is no equality guard, so every assignment, even
                // of the same instance or of null, raises PropertyChanged.
                OnPropertyChanged(new PropertyChangedEventArgs("MentionedUserIdsList"));

                if (_mentionedUserIdsList != null)
                {
                    _mentionedUserIdsList.CollectionChanged += new NotifyCollectionChangedEventHandler(MentionUserIds_CollectionChanged);
                }
            }
        }

        /// <summary>
        /// Turns any add, remove, replace or reset inside the list into a PropertyChanged for the
        /// whole property, so observers see list edits as a property change.
        /// </summary>
        private void MentionUserIds_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("MentionedUserIdsList"));
        }

        /// <summary>
        /// Only the inbox constructor assigns this, and only when the entry reports
        /// HasCpaasMsgType; otherwise it keeps the enum's default value.
        /// </summary>
        private CpaasMsgType _cpaasMessageType;
        [PersistanceProperty("CPaasMessageType", typeof(EnumPersistanceSerializer))]
        public CpaasMsgType CPaasMessageType
        {
            get
            {
                return _cpaasMessageType;
            }
            set
            {
                if (_cpaasMessageType != value)
                {
                    _cpaasMessageType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CPaasMessageType"));
                }
            }
        }

        /// <summary>
        /// Persisted as JSON and wired exactly like MentionedUserIdsList: the setter moves
        /// ReactionJson_CollectionChanged, which re-raises PropertyChanged for the property.
        /// </summary>
        private ObservableCollection<ReactionEntry> _reactionJson = new ObservableCollection<ReactionEntry>();
        [PersistanceProperty("ReactionJson", typeof(JsonPersistanceSerializer<ObservableCollection<ReactionEntry>>))]
        public ObservableCollection<ReactionEntry> ReactionJson
        {
            get
            {
                return _reactionJson;
            }
            set
            {
                if (_reactionJson != null)
                {
                    _reactionJson.CollectionChanged -= new NotifyCollectionChangedEventHandler(ReactionJson_CollectionChanged);
                }

                _reactionJson = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ReactionJson"));

                if (_reactionJson != null)
                {
                    _reactionJson.CollectionChanged += new NotifyCollectionChangedEventHandler(ReactionJson_CollectionChanged);
                }
            }
        }

        private void ReactionJson_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("ReactionJson"));
        }

        /// <summary>
        /// Builds an entry from separate values. The content is parsed as media JSON only when
        /// messageType is MEDIA, and every other type stores it unchanged.
        /// </summary>
        internal BaseMessageEntry(long chatroomID, long messageID, MsgType messageType, string content, long sentTime, bool success)
        {
            ChatroomId = chatroomID;
            // Self-assignment runs the setters so the field-initialized collections get their
            // CollectionChanged handlers attached.
            MentionedUserIdsList = _mentionedUserIdsList;
            ReactionJson = _reactionJson;
            if(messageType == MsgType.MEDIA)
            {
                // An exception during parsing or field derivation is caught below, which leaves
                // Content set to the raw text and keeps any media fields assigned before the
                // failure.
                try
                {
                    HttpResponseEntry.MediaChatMessageEntry mediaChatMsg = JSONString.ParseMediaMessage(content);
                    // A null parse result keeps only the raw content, with the media fields null
                    // and Size 0.
                    if (mediaChatMsg == null)
                    {
                        Content = content;
                    }
                    else
                    {
                        Content = content;
                        Caption = mediaChatMsg.Media.Text;
                        MediaType = mediaChatMsg.Media.Type;
                        URL = mediaChatMsg.Media.Url;
                        Size = mediaChatMsg.Media.Size;
                        // Example: SetID 3, EmoticonName "smile" and FileName "a.png" give
                        // "3_smile_a.png".
                        if (MediaType == "emoticon")
                        {
                            FileName = string.Format("{0}_{1}_{2}", mediaChatMsg.Media.SetID, mediaChatMsg.Media.EmoticonName, mediaChatMsg.Media.FileName);
                        }
                        else
                        {
                            // Without Info the plain Media.FileName is used; with Info but no
                            // Extension, Info is used as it is.
                            if (string.IsNullOrEmpty(mediaChatMsg.Media.Info))
                            {
                                FileName = mediaChatMsg.Media.FileName;
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(mediaChatMsg.Media.Extension))
                                {
                                    FileName = mediaChatMsg.Media.Info; 
                                }
                                else
                                {
                                    // Example: Info "docs/report.pdf" with Extension ".pdf" gives
                                    // "report_pdf". The directory and extension are dropped from
                                    // Info, and every dot is removed from Extension.
                                    FileName = string.Format("{0}_{1}", System.IO.Path.GetFileNameWithoutExtension(mediaChatMsg.Media.Info), mediaChatMsg.Media.Extension.Replace(".", string.Empty)); 
                                }
                            }
                        }
                    }
                }
                catch
                {
                    Content = content;
                }
            }
            else
            {
                Content = content;
            }
            
            MessageId = messageID;
            MessageType = messageType;
            SentTime = sentTime;
            Success = success;
            Recalled = false;
            IsEncrypted = false;
            IsOpenGraph = false;
        }

        /// <summary>
        /// Builds an entry from an InboxEntry. Content and the media fields depend on
        /// entry.MsgType, and types outside the text list and MEDIA leave Content null.
        /// </summary>
        internal BaseMessageEntry(long chatroomID, InboxEntry entry, bool success)
        {
            ChatroomId = chatroomID;
            MessageId = entry.MsgId;
            MessageType = entry.MsgType;
            SentTime = entry.SentTime;
            Success = success;
            Recalled = false;
            IsEncrypted = false;
            IsOpenGraph = false;
            // Copies the inbox mention IDs into a new collection; the setter detaches the handler
            // from the field-initialized list and attaches it to the new one.
            MentionedUserIdsList = new ObservableCollection<long>(entry.MentionedUserIdsList);
            // Self-assignment only attaches the ReactionJson change handler; no reactions are read
            // from the entry.
            ReactionJson = _reactionJson;

            if (entry.HasCpaasMsgType)
            {
                CPaasMessageType = entry.CpaasMsgType;
            }

            // These types share one path: ChatMsg is passed through ZipHelper.UnZipMsg and the
            // media fields are cleared.
            if (entry.MsgType == MsgType.TEXT
                || entry.MsgType == MsgType.NOTI
                || entry.MsgType == MsgType.VCHAT
                || entry.MsgType == MsgType.RTF
                || entry.MsgType == MsgType.NCUSTOM
                || entry.MsgType == MsgType.APP
                || entry.MsgType == MsgType.WELCOME
                || entry.MsgType == MsgType.ADAPTIVE_CARD
                || entry.MsgType == MsgType.UPDATED_ADAPTIVE_CARD)
            {
                // For CPAAS_SINGLE and CPAAS_GROUP chats the unzipped text also goes through
                // HtmlParser.GetRemovedTagText, so Content holds the text with its tags removed.
                if (entry.ChatType == ChatType.CPAAS_SINGLE || entry.ChatType == ChatType.CPAAS_GROUP)
                {
                    Content = Utility.HtmlParser.HtmlParser.GetRemovedTagText(ZipHelper.UnZipMsg(entry.ChatMsg));
                }
                else
                {
                    Content = ZipHelper.UnZipMsg(entry.ChatMsg);
                }

                // These are set to empty strings, not null, so text entries differ from unlisted
                // types, whose media fields stay null.
                MediaType = string.Empty;
                URL = string.Empty;
                FileName = string.Empty;
                Size = 0;
            }
            else if (entry.MsgType == MsgType.MEDIA)
            {
                // Unlike the first constructor, this code has no try block, so an exception from
                // parsing or from reading mediaChatMsg.Media reaches the caller instead of falling
                // back to the raw content.
                HttpResponseEntry.MediaChatMessageEntry mediaChatMsg = JSONString.ParseMediaMessage(entry.ChatMsg);
                // Content keeps the raw ChatMsg JSON and does not go through UnZipMsg.
                Content = entry.ChatMsg;
                Caption = mediaChatMsg.Media.Text;
                MediaType = mediaChatMsg.Media.Type;
                URL = mediaChatMsg.Media.Url;
                Size = mediaChatMsg.Media.Size;
                // FileName follows the same emoticon, Info and Extension rules as the first
                // constructor.
                if (MediaType == "emoticon")
                {
                    FileName = string.Format("{0}_{1}_{2}", mediaChatMsg.Media.SetID, mediaChatMsg.Media.EmoticonName, mediaChatMsg.Media.FileName);
                }
                else
                {
                    if (string.IsNullOrEmpty(mediaChatMsg.Media.Info))
                    {
                        FileName = mediaChatMsg.Media.FileName;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(mediaChatMsg.Media.Extension))
                        {
                            FileName = mediaChatMsg.Media.Info; 
                        }
                        else
                        {
                            FileName = string.Format("{0}_{1}", System.IO.Path.GetFileNameWithoutExtension(mediaChatMsg.Media.Info), mediaChatMsg.Media.Extension.Replace(".", string.Empty)); 
                        }   
                    }
                }
            }
        }
    }
}
