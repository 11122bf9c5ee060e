#region

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.Helper;
using evlaVo.Messenger.SquareApi.HttpRequestEntry;
using evlaVo.Messenger.SquareApi.Http;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Message;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Notification;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.Platform;
using evlaVo.Messenger.SquareApi.RequestMessage;
using evlaVo.Messenger.SquareApi.TcpMessage;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Log;

#endregion

namespace evlaVo.Messenger.SquareApi.Entity
{
    internal partial class Session : NotifyPropertyChangedImpl, IConference, ISession, IMonologue
    {
        /// <summary>
        /// Sentinel for a session that has no server-side chatroom yet; ChatroomID starts at this
        /// value.
        /// </summary>
        internal const long INVALID_CHATROOM_ID = 0;
        volatile bool _allowChatRequested;
        internal long _chatroomID = 0;
        internal ChatType _chatroomType;
        long _lastMsgTime;
        long _lastMsgId;
        MsgType _lastMsgType;
        CpaasMsgType _lastCpaasMsgType;
        internal InboxEntry _incomingSessionMessage;
        internal long _owner;
        internal SessionType _type;
        bool _isLimitShow;
        long _profileTime;
        bool _sharedProfile;
        int _unreadCount;
        int _unreadMentionCount;
        long _creatorUserID;
        bool _isEscalation;
        internal string _localConferenceID;
        private long _originalChatroomID;
        private bool _isFavorite;
        long _createTime;
        ChatroomState _chatroomState;
        internal TcpResultCode _allowChatResult;
        internal bool _isRemovedByAging = false;
        VChatJoinStatus _vChatJoinStatus;
        bool _isGetReservedMessage;
        int _openChatType;
        string _openChatDescription;
        string _openChatId;
        object _participantCollectionLock = new object();
        object _allowChatLock = new object();

        /// <summary>
        /// Only a real change of state has side effects. Setting the same state again keeps
        /// AllowChatRequested and does not recompute the last message.
        /// </summary>
        internal ChatroomState ChatroomState
        {
            get { return _chatroomState; }
            set
            {
                if (_chatroomState != value)
                {
                    // Clears the allow-chat request flag before logging, so the log line always
                    // shows False. A new state needs a fresh allow-chat request.
                    _allowChatRequested = false;
                    Log.AppLog.Info("Session Status[{0}] : {1} -> {2} [AllowChatRequested:{3}]",
                        ChatroomID, _chatroomState, value, _allowChatRequested);
                    _chatroomState = value;

                    // When the room returns to NotExist, incoming-session notification is armed
                    // again, so the next incoming message can announce the session.
                    if (_chatroomState == ChatroomState.NotExist)
                    {
                        _needIncomingSesssionNoti = true; // resume
                    }

                    // The last message summary is rebuilt after every state change, because its
                    // display may depend on the new state.
                    SetLastMessage(true, false);
                }
            }
        }

        internal bool AllowChatRequested
        {
            get
            {
                return _allowChatRequested;
            }
            set
            {
                _allowChatRequested = value;
            }
        }

        /// <summary>
        /// True only for broadcast or CPaaS single rooms that the current user does not own. The
        /// owner of such a room is the sender, and everyone else only receives.
        /// </summary>
        internal bool IsReceivingBroadcastChatroom
        {
            get
            {
                return (ChatroomType == ChatType.BROADCAST_SINGLE ||
                        ChatroomType == ChatType.BROADCAST ||
                        ChatroomType == ChatType.CPAAS_SINGLE) &&
                       Owner != RegistrationInfoStore.SelfUserID;
            }
        }

        /// <summary>
        /// Persisted as a JSON list of user IDs taken from ParticipantCollection. Each read builds
        /// a new snapshot list under the participant lock, so adding to the returned list never
        /// changes the participants.
        /// </summary>
        [PersistanceProperty("Participants", typeof(JsonPersistanceSerializer<List<long>>))]
        public List<long> ParticipantList
        {
            get
            {
                lock (_participantCollectionLock)
                {
                    return ParticipantCollection.Select(entry => entry.TargetUserID).ToList();
                }
            }
        }

        /// <summary>
        /// Replacing the collection moves the CollectionChanged handler from the old instance to
        /// the new one, so change tracking follows whichever collection is current. Null is
        /// accepted; later reads of ParticipantList then fail when they enumerate it.
        /// </summary>
        public ObservableCollection<IParticipant> ParticipantCollection
        {
            get { return _participants; }
            set
            {
                // Detaching first keeps the old collection from raising events into this session
                // after it is swapped out.
                if (_participants != null)
                    _participants.CollectionChanged -= Participants_CollectionChanged;
                _participants = value;
                if (_participants != null)
                    _participants.CollectionChanged += Participants_CollectionChanged;
            }
        }        
        object _notiLock = new object();        
        /// <summary>
        /// Primary key of the persisted session row. A value of INVALID_CHATROOM_ID means the
        /// session is not bound to a chatroom yet.
        /// </summary>
        [PersistanceProperty("ChatroomID", IsKey = true)]
        public long ChatroomID
        {
            get { return _chatroomID; }
            set
            {
                // Setters raise PropertyChanged only on a real change, so UI bindings and
                // persistence see no redundant updates.
                if (_chatroomID != value)
                {
                    _chatroomID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChatroomID"));
                }
            }
        }

        [PersistanceProperty("ChatroomType", typeof(EnumPersistanceSerializer))]
        public ChatType ChatroomType
        {
            get { return _chatroomType; }
            set
            {
                if (_chatroomType != value)
                {
                    _chatroomType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChatroomType"));
                }
            }
        }

        [PersistanceProperty("CreateTime")]
        public long CreateTime
        {
            get { return _createTime; }
            set
            {
                if (_createTime != value)
                {
                    _createTime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CreateTime"));
                }
            }
        }

        [PersistanceProperty("LastMsgBody")]
        public string LastMsgBody
        {
            get { return _lastMsgBody; }
            set
            {
                if (_lastMsgBody != value)
                {
                    _lastMsgBody = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastMsgBody"));
                }
            }
        }

        [PersistanceProperty("LastMsgTime")]
        public long LastMsgTime
        {
            get { return _lastMsgTime; }
            set
            {
                if (_lastMsgTime != value)
                {
                    _lastMsgTime = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastMsgTime"));
                }
            }
        }

        [PersistanceProperty("LastMsgId")]
        public long LastMsgId
        {
            get { return _lastMsgId; }
            set
            {
                if (_lastMsgId != value)
                {
                    _lastMsgId = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastMsgId"));
                }
            }
        }

        [PersistanceProperty("LastMsgType", typeof(EnumPersistanceSerializer))]
        public MsgType LastMsgType
        {
            get { return _lastMsgType; }
            set
            {
                if (_lastMsgType != value)
                {
                    _lastMsgType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastMsgType"));
                }
            }
        }
        /// <summary>
        /// The last-message text fields start empty rather than null, so their setters and bindings
        /// compare against empty strings.
        /// </summary>
        string _lastMsgBody = string.Empty;
        string _lastMsgMediaType = string.Empty;
        string _lastMsgUrl = string.Empty;
        string _lastMsgFileName = string.Empty;

        [PersistanceProperty("LastMsgMediaType")]
        public string LastMsgMediaType
        {
            get
            {
                return _lastMsgMediaType;
            }
            set
            {
                if (_lastMsgMediaType != value)
                {
                    _lastMsgMediaType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastMsgMediaType"));
                }
            }
        }

        [PersistanceProperty("LastMsgUrl")]
        public string LastMsgUrl
        {
            get
            {
                return _lastMsgUrl;
            }
            set
            {
                if (_lastMsgUrl != value)
                {
                    _lastMsgUrl = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastMsgUrl"));
                }
            }
        }

        [PersistanceProperty("LastMsgFileName")]
        public string LastMsgFileName
        {
            get
            {
                return _lastMsgFileName;
            }
            set
            {
                if (_lastMsgFileName != value)
                {
                    _lastMsgFileName = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastMsgFileName"));
                }
            }
        }

        /// <summary>
        /// Starts true so the first incoming message of a session can raise a notification. The
        /// ChatroomState setter re-arms it on NotExist.
        /// </summary>
        bool _needIncomingSesssionNoti = true;
        /// <summary>
        /// Initialised here, and the constructor subscribes to it, so a session built without the
        /// ParticipantCollection setter still tracks participant changes.
        /// </summary>
        internal ObservableCollection<IParticipant> _participants = new ObservableCollection<IParticipant>();
        /// <summary>
        /// A separate public list that ParticipantList and ParticipantCollection do not read.
        /// </summary>
        public List<IParticipant> Participants = new List<IParticipant>();

        string _title = string.Empty;
        string _nickname = string.Empty;
        string _profileIcon = string.Empty;
        string _profileText = string.Empty;
        string _profileColor = string.Empty;        
        ExtendedDictionary<long, long> _participantMsgTimeStamp = new ExtendedDictionary<long, long>();
        string _cacheMsg = string.Empty;

        IParticipant _inputStatusParticipant;

        bool _isUseAlarm = true;

        /// <summary>
        /// Hooks the handler to the default participant collection; the ParticipantCollection
        /// setter only rewires it for collections assigned later.
        /// </summary>
        public Session()
        {
            _participants.CollectionChanged += Participants_CollectionChanged;
        }
    }
}
