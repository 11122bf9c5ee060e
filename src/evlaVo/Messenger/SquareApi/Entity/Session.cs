/*
 * Holds the client-side state of one chat room and exposes it through three views: conference,
 * session and monologue. All three interfaces read the same fields. Properties marked
 * PersistanceProperty are stored under the attribute's key, and ChatroomID is the record key.
 * Their setters raise PropertyChanged only when the value really changes, using the storage key as
 * the event name, which can differ from the property name. Changing ChatroomState clears the
 * allow-chat request flag, re-arms the incoming-session notice when the room no longer exists, and
 * calls SetLastMessage.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.Helper;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.TcpMessage;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.Util;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Log;

#endregion

namespace evlaVo.Messenger.SquareApi.Entity
{
    using Log = evlaVo.Messenger.Utility.Log;
    internal partial class Session : NotifyPropertyChangedImpl, IConference, ISession, IMonologue
    {
        internal const long INVALID_CHATROOM_ID = 0;
        /// <summary>
        /// Marked volatile because it is read and written without a lock, so each thread sees the
        /// latest value.
        /// </summary>
        volatile bool _allowChatRequested;
        /// <summary>
        /// Internal fields such as this one can be set directly by other code in the assembly,
        /// which skips the change check and raises no PropertyChanged.
        /// </summary>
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
        /// <summary>
        /// Guards the snapshot of participant IDs taken in ParticipantList.
        /// </summary>
        object _participantCollectionLock = new object();
        object _allowChatLock = new object();

        public ChatroomState ChatroomState
        {
            get { return _chatroomState; }
            set
            {
                // Assigning the current state again does nothing at all: no reset, no log entry
                // and no SetLastMessage call.
                if (_chatroomState != value)
                {
                    // The flag is cleared before the log call, so the logged AllowChatRequested
                    // value is always false.
                    _allowChatRequested = false;
                    Log.AppLog.Info("Session Status[{0}] : {1} -> {2} [AllowChatRequested:{3}]",
                        ChatroomID, _chatroomState, value, _allowChatRequested);
                    _chatroomState = value;

                    if (_chatroomState == ChatroomState.NotExist)
                    {
                        // Writes the field rather than NeedIncomingSesssionNoti, so this change
                        // raises no PropertyChanged event for IsNeedIncomingSessionNoti.
                        _needIncomingSesssionNoti = true; // resume
                    }

                    // Runs after _chatroomState already holds the new value, so SetLastMessage
                    // sees the new state. This setter raises no PropertyChanged of its own.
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
        /// True only for the broadcast types BROADCAST and BROADCAST_SINGLE, and for CPAAS_SINGLE,
        /// when the room's Owner is someone other than the local user. For example, a BROADCAST
        /// room owned by another user gives true, and the same room owned by the local user gives
        /// false.
        /// </summary>
        public bool IsReceivingBroadcastChatroom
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
        /// Persisted as a JSON list of user IDs. There is no setter, so the stored value is only
        /// ever produced from the current ParticipantCollection.
        /// </summary>
        [PersistanceProperty("Participants", typeof(JsonPersistanceSerializer<List<long>>))]
        public List<long> ParticipantList
        {
            get
            {
                lock (_participantCollectionLock)
                {
                    // ToList copies the IDs inside the lock, so the caller gets a list that later
                    // changes to the collection do not touch.
                    return ParticipantCollection.Select(entry => entry.TargetUserID).ToList();
                }
            }
        }

        public ObservableCollection<IParticipant> ParticipantCollection
        {
            get { return _participants; }
            // Moves the CollectionChanged handler from the old collection to the new one, so only
            // the current collection triggers Participants_CollectionChanged. Null is accepted on
            // either side. No PropertyChanged is raised and the participant lock is not taken
            // here.
            set
            {
                if (_participants != null)
                    _participants.CollectionChanged -= Participants_CollectionChanged;
                _participants = value;
                if (_participants != null)
                    _participants.CollectionChanged += Participants_CollectionChanged;
            }
        }        
        object _notiLock = new object();        
        /// <summary>
        /// IsKey marks the chat room ID as the record key for persistence. INVALID_CHATROOM_ID (0)
        /// is also the field's starting value.
        /// </summary>
        [PersistanceProperty("ChatroomID", IsKey = true)]
        public long ChatroomID
        {
            get { return _chatroomID; }
            set
            {
                if (_chatroomID != value)
                {
                    _chatroomID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ChatroomID"));
                }
            }
        }

        /// <summary>
        /// Enum-typed properties such as this one are stored through EnumPersistanceSerializer.
        /// </summary>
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
                // The string != operator compares by value, so setting an equal string raises no
                // event.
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
        /// The last-message strings start as empty strings rather than null, so the LastMsg getters
        /// return empty text until a value is set.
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
        /// Starts true, so a new session is flagged for the incoming-session notice until something
        /// clears the flag.
        /// </summary>
        bool _needIncomingSesssionNoti = true;
        /// <summary>
        /// ParticipantCollection reads and replaces this observable collection.
        /// </summary>
        internal ObservableCollection<IParticipant> _participants = new ObservableCollection<IParticipant>();
        /// <summary>
        /// A separate plain list. ISession.Participants and IConference.Participants return this
        /// list, not ParticipantCollection, so the two can differ unless other code keeps them in
        /// step.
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

        public Session()
        {
            // The field initializer does not go through the ParticipantCollection setter, so the
            // handler on the first collection has to be attached here.
            _participants.CollectionChanged += Participants_CollectionChanged;
        }

        #region Persisted properties

        [PersistanceProperty("LastCpaasMsgType", typeof(EnumPersistanceSerializer))]
        public CpaasMsgType LastCpaasMsgType
        {
            get { return _lastCpaasMsgType; }
            set
            {
                if (_lastCpaasMsgType != value)
                {
                    _lastCpaasMsgType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LastCpaasMsgType"));
                }
            }
        }

        /// <summary>
        /// The event name is IsNeedIncomingSessionNoti, which matches the storage key, not the
        /// property name. Listeners must use that string.
        /// </summary>
        [PersistanceProperty("IsNeedIncomingSessionNoti", typeof(BooleanPersistanceSerializer))]
        public bool NeedIncomingSesssionNoti
        {
            get { return _needIncomingSesssionNoti; }
            set
            {
                if (_needIncomingSesssionNoti != value)
                {
                    _needIncomingSesssionNoti = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsNeedIncomingSessionNoti"));
                }
            }
        }

        /// <summary>
        /// User ID of the room owner. ISession.Owner and IConference.Owner give it as a participant.
        /// </summary>
        [PersistanceProperty("Owner")]
        public long Owner
        {
            get { return _owner; }
            set
            {
                if (_owner != value)
                {
                    _owner = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Owner"));
                }
            }
        }

        [PersistanceProperty("Type", typeof(EnumPersistanceSerializer))]
        public SessionType Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Type"));
                }
            }
        }

        [PersistanceProperty("IsLimitShow", typeof(BooleanPersistanceSerializer))]
        public bool IsLimitShow
        {
            get { return _isLimitShow; }
            set
            {
                if (_isLimitShow != value)
                {
                    _isLimitShow = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsLimitShow"));
                }
            }
        }

        /// <summary>
        /// The room title as the server holds it; Title shows the local nickname instead when one
        /// is set.
        /// </summary>
        [PersistanceProperty("OriginTitle")]
        public string OriginTitle
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("OriginTitle"));
                }
            }
        }

        /// <summary>
        /// Raises NickName, with a capital N, as its event name. Title depends on this value but
        /// gets no change event of its own.
        /// </summary>
        [PersistanceProperty("NickName")]
        public string Nickname
        {
            get { return _nickname; }
            set
            {
                if (_nickname != value)
                {
                    _nickname = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("NickName"));
                }
            }
        }

        [PersistanceProperty("CreatorUserID")]
        public long CreatorUserID
        {
            get { return _creatorUserID; }
            set
            {
                if (_creatorUserID != value)
                {
                    _creatorUserID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CreatorUserID"));
                }
            }
        }

        [PersistanceProperty("IsEscalation", typeof(BooleanPersistanceSerializer))]
        public bool IsEscalation
        {
            get { return _isEscalation; }
            set
            {
                if (_isEscalation != value)
                {
                    _isEscalation = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsEscalation"));
                }
            }
        }

        /// <summary>
        /// The event and storage key are LocalConferenceId, with a lowercase d, while the property
        /// is named LocalConferenceID.
        /// </summary>
        [PersistanceProperty("LocalConferenceId")]
        public string LocalConferenceID
        {
            get { return _localConferenceID; }
            set
            {
                if (_localConferenceID != value)
                {
                    _localConferenceID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LocalConferenceId"));
                }
            }
        }

        /// <summary>
        /// Like LocalConferenceID, the event name OriginalChatroomId differs in case from the
        /// property name.
        /// </summary>
        [PersistanceProperty("OriginalChatroomId")]
        public long OriginalChatroomID
        {
            get { return _originalChatroomID; }
            set
            {
                if (_originalChatroomID != value)
                {
                    _originalChatroomID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("OriginalChatroomId"));
                }
            }
        }

        /// <summary>
        /// A change raises NotificationChanged; the server is told through ChangeAlramStatus.
        /// </summary>
        [PersistanceProperty("IsUseAlarm", typeof(BooleanPersistanceSerializer))]
        public bool IsUseAlarm
        {
            get { return _isUseAlarm; }
            set
            {
                if (_isUseAlarm != value)
                {
                    _isUseAlarm = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsUseAlarm"));
                    // Called only after PropertyChanged, and only on a real change, so setting the
                    // same value raises neither event.
                    FireNotificationChanged();
                }
            }
        }

        /// <summary>
        /// Raises IsMyFavorite, the storage key, rather than IsFavorite.
        /// </summary>
        [PersistanceProperty("IsMyFavorite", typeof(BooleanPersistanceSerializer))]
        public bool IsFavorite
        {
            get { return _isFavorite; }
            set
            {
                if (_isFavorite != value)
                {
                    _isFavorite = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsMyFavorite"));
                }
            }
        }

        [PersistanceProperty("CacheMsg")]
        public string CacheMsg
        {
            get { return _cacheMsg; }
            set
            {
                if (_cacheMsg != value)
                {
                    _cacheMsg = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("CacheMsg"));
                }
            }
        }

        #endregion

        #region Other properties

        /// <summary>
        /// A read-only second name for ChatroomType that differs only in case. It reads the same
        /// field and raises no events.
        /// </summary>
        public ChatType ChatRoomType { get { return _chatroomType; } }

        /// <summary>
        /// Compared again on every read, so the result follows any later change to Owner or to
        /// RegistrationInfoStore.SelfUserID.
        /// </summary>
        public bool IsOwner { get { return _owner == RegistrationInfoStore.SelfUserID; } }

        /// <summary>
        /// All three interface versions convert the same stored _createTime, so they always agree.
        /// </summary>
        DateTime ISession.CreateTime { get { return Timestamp.TimestampToDateTime(_createTime); } }
        DateTime IConference.CreateTime { get { return Timestamp.TimestampToDateTime(_createTime); } }
        DateTime IMonologue.CreateTime { get { return Timestamp.TimestampToDateTime(_createTime); } }

        public string LastMessage { get { return LastMsgBody; } }

        public DateTime LastMessageTime { get { return Timestamp.TimestampToDateTime(LastMsgTime); } }

        public long LastMessageID { get { return LastMsgId; } }

        /// <summary>
        /// Only assembly code can set this. It has no backing field and is neither persisted nor
        /// announced.
        /// </summary>
        public bool LastMsgKeywordNoti { get; internal set; }

        /// <summary>
        /// Explicit interface members, so a caller sees this list only through an ISession or
        /// IConference reference.
        /// </summary>
        List<IParticipant> ISession.Participants { get { return Participants; } }
        List<IParticipant> IConference.Participants { get { return Participants; } }

        /// <summary>
        /// The first participant other than the local user, as in a one-to-one room.
        /// </summary>
        public IParticipant RemoteParticipant { get { return GetRemoteParticipants().FirstOrDefault(); } }

        /// <summary>
        /// Looks up the local user's ID among the participants through FindParticipant.
        /// </summary>
        public IParticipant LocalParticipant { get { return FindParticipant(RegistrationInfoStore.SelfUserID); } }

        /// <summary>
        /// The long Owner property holds the ID. Through the interfaces, the same ID is returned as
        /// the matching participant from FindParticipant.
        /// </summary>
        IParticipant ISession.Owner { get { return FindParticipant(_owner); } }
        IParticipant IConference.Owner { get { return FindParticipant(_owner); } }

        /// <summary>
        /// The room ID as text; IConference names it ConferenceID and IMonologue MonologueID.
        /// </summary>
        public string ConversationID { get { return _chatroomID.ToString(); } }
        public string ConferenceID { get { return _chatroomID.ToString(); } }
        public string MonologueID { get { return _chatroomID.ToString(); } }
        /// <summary>
        /// A plain ToString of the long, so an unset ID gives "0" rather than null or empty text.
        /// </summary>
        public string OriginalConversationID { get { return _originalChatroomID.ToString(); } }

        /// <summary>
        /// The title to show: the local nickname of the room when set, otherwise OriginTitle.
        /// </summary>
        public string Title { get { return !string.IsNullOrEmpty(_nickname) ? _nickname : _title; } }

        /// <summary>
        /// The profile properties below are plain fields. They are neither persisted nor announced
        /// through PropertyChanged, so bound views do not update when they change.
        /// </summary>
        public string ProfileIcon
        {
            get { return _profileIcon; }
            set { _profileIcon = value; }
        }

        public string ProfileText
        {
            get { return _profileText; }
            set { _profileText = value; }
        }

        public string ProfileColor
        {
            get { return _profileColor; }
            set { _profileColor = value; }
        }

        public long ProfileTime
        {
            get { return _profileTime; }
            set { _profileTime = value; }
        }

        public bool SharedProfile
        {
            get { return _sharedProfile; }
            set { _sharedProfile = value; }
        }

        /// <summary>
        /// Read-only from outside. _unreadCount and _unreadMentionCount can only change inside the
        /// Session class.
        /// </summary>
        public int UnreadCount { get { return _unreadCount; } }

        public int UnreadMentionCount { get { return _unreadMentionCount; } }

        /// <summary>
        /// A plain field with no change event, so IsVChatExist also changes without any
        /// notification.
        /// </summary>
        public VChatJoinStatus VChatJoinStatus
        {
            get { return _vChatJoinStatus; }
            set { _vChatJoinStatus = value; }
        }

        /// <summary>
        /// A call is going on in the room unless the state is NONE or MISSED (the call ended).
        /// </summary>
        public bool IsVChatExist
        {
            // For example, NONE or MISSED gives false, and any other join state gives true.
            get { return _vChatJoinStatus != VChatJoinStatus.NONE && _vChatJoinStatus != VChatJoinStatus.MISSED; }
        }

        /// <summary>
        /// _isRemovedByAging is internal, so only assembly code can set this flag.
        /// </summary>
        public bool IsRemovedByAging { get { return _isRemovedByAging; } }

        public bool IsGetReservedMessage
        {
            get { return _isGetReservedMessage; }
            set { _isGetReservedMessage = value; }
        }

        /// <summary>
        /// The open-chat fields are plain storage with no persistence attribute and no change
        /// event. _openChatDescription and _openChatId stay null until they are set.
        /// </summary>
        public int OpenChatType
        {
            get { return _openChatType; }
            set { _openChatType = value; }
        }

        public string OpenChatDescription
        {
            get { return _openChatDescription; }
            set { _openChatDescription = value; }
        }

        public string OpenChatId
        {
            get { return _openChatId; }
            set { _openChatId = value; }
        }

        #endregion
    }
}
