/*
 * Declares the shared vocabulary of the messenger API: numeric enumerations for user, presence,
 * policy, chat, poll and download states, and delegate types for the API's events. The types are
 * spread over several namespaces, so a caller sees each group only through the matching using
 * directive. Every delegate has the (object sender, args) shape of the standard .NET event
 * pattern. Several enums give two names to one value, and two are bit-flag sets meant to be
 * combined. Nothing here holds state or runs logic, so no call order applies.
 */
using System;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Config;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using Newtonsoft.Json;
using Ionic.Zip;
using evlaVo.Messenger.SquareApi.Entity;

namespace evlaVo.Messenger.SquareApi {
    /// <summary>
    /// Every member has an explicit value from 0 to 4, so casting a stored or received integer
    /// keeps its meaning even if members are reordered. An integer outside 0–4 still casts without
    /// an exception and simply has no name.
    /// </summary>
    public enum UserStatusCode {
        BeforeEmployed = 0, //입사 전
        Work = 1,//근무
        TakeTimeOff = 2,//휴직 중
        Resignation = 3,//퇴사
        Admin = 4//관리자
    };

    /// <summary>
    /// The aliases below share a value with JOINED or NOTJOINED, so Enum.ToString on 1 or 2 may
    /// return any of the names for that value. A switch cannot list two aliases as separate case
    /// labels, because they are the same constant and the compiler rejects the duplicate.
    /// </summary>
    public enum VChatJoinStatus {
        /// <summary>
        /// NONE is 0, so it is also what an unassigned field or default(VChatJoinStatus) holds.
        /// </summary>
        NONE = 0,
        JOINED = 1,
        NOTJOINED = 2,
        REJECTED = 3,
        MISSED = 4,
        AUTOREJECTED = 5,
        // Other names the code uses for joined / not joined.
        JOIN = JOINED,
        Attending = JOINED,
        Participating = JOINED,
        NotAttending = NOTJOINED,
        NotParticipating = NOTJOINED
    }


    /// <summary>
    /// Values run 0 to 2, and default(WebConferenceCode) is WC.
    /// </summary>
    public enum WebConferenceCode {
        WC = 0,
        AC = 1,
        WAC = 2
    }

}

namespace evlaVo.Messenger.SquareApi.Config {
    /// <summary>
    /// ETC takes 2, so any value that is neither PC nor Mobile falls under one member.
    /// </summary>
    public enum DeviceType {
        PC = 0,
        Mobile = 1,
        ETC = 2
    }
    /// <summary>
    /// Two members sit below zero, so default(InviteCode) is Day (0), not None. Code that means "no
    /// choice" must assign None (-2) explicitly.
    /// </summary>
    public enum InviteCode {
        None = -2,
        AfterInvitation = -1,
        Day = 0,
        DayAgo = 1,
        TwoDaysAgo = 2
    }

    /// <summary>
    /// default(LastView) is ContactList, since it holds 0.
    /// </summary>
    public enum LastView {
        ContactList = 0,
        ConversationList = 1,
        WorkspaceList = 2
    }
    /// <summary>
    /// default(NotificationType) is UseBoth (0), so an unset value enables both sound and toast;
    /// NotUse must be chosen explicitly.
    /// </summary>
    public enum NotificationType {
        UseBoth = 0,
        UseSound = 1,
        UseToast = 2,
        NotUse = 3
    }

    /// <summary>
    /// None is 0 and is therefore the default. The three timed options follow in ascending order of
    /// their named duration.
    /// </summary>
    public enum OffTimeOption {
        None = 0,
        DuringHarfHour = 1,
        DuringOneHour = 2,
        DuringTwoHour = 3,
    }
    /// <summary>
    /// Only two members, 0 and 1.
    /// </summary>
    public enum SkinStyle {
        Basic = 0,  // default
        Simple = 1
    }

}

namespace evlaVo.Messenger.SquareApi.Entity {
    /// <summary>
    /// Numbering starts at 1, so 0 has no name and default(DownloadState), or an unset field, is
    /// neither Success nor any failure state. Code that reads the state should assign one before it
    /// is checked.
    /// </summary>
    public enum DownloadState {
        Success = 1,
        InProgress = 2,
        CannotCreateDownloadFolder = 3,
        FileAlreadyExist = 4,
        WebException = 5,
        Suspended = 6,
        Canceled = 7,
        NeedRetry = 8,
        FileExpired = 9,
        NoContent = 10
    }

    /// <summary>
    /// Both download delegates follow the sender/args pattern, each with its own args type.
    /// Handlers for one cannot be attached to an event of the other.
    /// </summary>
    public delegate void FileDownloadEventHandler(object sender, FileDownloadEventhandlerArgs e);
    public delegate void OgFileDownloadEventHandler(object sender, OgFileDownloadEventhandlerArgs e);

}

namespace evlaVo.Messenger.SquareApi.Enumeration {
    /// <summary>
    /// Values run 0 to 3; default(ActorType) is K.
    /// </summary>
    public enum ActorType {
        K = 0,
        KAC = 1,
        AC = 2,
        VC = 3
    }
    public enum AppCode {
        Messenger = 0,
        Teams = 1
    }

    /// <summary>
    /// Only SUCCESS has an explicit value; each later member is one more than the one before.
    /// FAULT_CHANNEL_AUTH is therefore 43, NONE 44 and UNKNOWN 45. Inserting a member anywhere but
    /// the end shifts the numbers of all members after it, which matters wherever these codes are
    /// stored or compared as integers. Because SUCCESS is 0, an unassigned AuthResultCode reads as
    /// SUCCESS, not NONE.
    /// </summary>
    public enum AuthResultCode {
        SUCCESS = 0,
        SERVER_ERROR,
        INVALID_REQUEST,
        INVALID_EMAIL_OR_PASSWORD,
        INVALID_PASSWORD_LENGTH,
        ALREADY_VERIFIED_USER,
        INVALID_PASSWORD_PATTERN_INCLUDE_ID,
        INVALID_PASSWORD_PATTERN_PERSONAL,
        INVALID_PASSWORD_PATTERN_ALPHANUMERIC,
        INVALID_PASSWORD_PATTERN_DISALLOW_CHAR,
        INVALID_PASSWORD_PATTERN_CONSECUTIVE,
        INVALID_PASSWORD_PATTERN_REPETITIVE,
        INVALID_PASSWORD_PATTERN_DEFECTIVE,
        INVALID_PASSWORD_PATTERN_SAME,
        INVALID_CLIENT,
        INVALID_GRANT,
        INVALID_USER,
        EXPIRED_PASSWORD,
        LOCKED_USER,
        UNVERIFIED_USER,
        UNSUPPORTED_GRANT_TYPE,
        UNAUTHORIZED_CLIENT,
        UNSUPPORTED_TOKEN_TYPE,
        ACCESS_DENIED,
        /// <summary>
        /// The FAULT_ members come in per-service groups: connect failure, certify failure and
        /// unknown, plus SENDFAILURE for GLD. Each group holds consecutive values, 24–27 for GLD
        /// and 28–30 for TOKEN.
        /// </summary>
        FAULT_GLD_CONNECTFAILURE,
        FAULT_GLD_CERTIFYFAILURE,
        FAULT_GLD_UNKNOWN,
        FAULT_GLD_SENDFAILURE,
        FAULT_TOKEN_CONNECTFAILURE,
        FAULT_TOKEN_CERTIFYFAILURE,
        FAULT_TOKEN_UNKNOWN,
        FAULT_CONTACT_CONNECTFAILURE,
        FAULT_CONTACT_CERTIFYFAILURE,
        FAULT_CONTACT_UNKNOWN,
        FAULT_MSG_CONNECTFAILURE,
        FAULT_MSG_CERTIFYFAILURE,
        FAULT_MSG_UNKNOWN,
        FAULT_DB_CONNECTFAILURE,
        FAULT_DB_UNKNOWN,
        POLICY_NOT_ENABLE_SQUARE_SERVICE,
        PRESENCE_NOT_REGISTERED_DEVICE,
        UNKNOWN_ERROR,
        NOT_JOINED_USER,
        FAULT_CHANNEL_AUTH,
        /// <summary>
        /// NONE and UNKNOWN are the last two values (44 and 45), separate from UNKNOWN_ERROR (41).
        /// </summary>
        NONE,
        UNKNOWN
    }

    /// <summary>
    /// Unknown is 4, not 0, so default(ClientType) is Light.
    /// </summary>
    public enum ClientType {
        Light = 0,
        Lync = 1,
        Mobile = 2,
        OCS = 3,
        Unknown = 4
    }

    /// <summary>
    /// Undefined is 2, so an unset role reads as Admin (0), not Undefined.
    /// </summary>
    public enum ConferenceParticipantRole {
        Admin = 0,
        Participant = 1,
        Undefined = 2
    }

    /// <summary>
    /// Each named member except NotModified is a single bit, so several changes combine with |. For
    /// example, DisplayName | Presence is 0x3, and a test such as (value &amp; Picture) != 0 picks
    /// out one change. HasFlag(NotModified) is true for every value, because its mask is 0; test
    /// for "nothing changed" with value == NotModified.
    /// </summary>
    [Flags]
    public enum ContactModifiedField {
        NotModified = 0x00,
        DisplayName = 0x00001,
        Presence = 0x00002,
        /// <summary>
        /// ChargeBiz is the highest bit, 0x8000, even though it is declared third. Bits are listed
        /// out of numeric order, so check the values rather than the position when adding a new
        /// flag.
        /// </summary>
        ChargeBiz = 0x08000,
        Note = 0x00004,
        Location = 0x00008,
        AddedToGroup = 0x00010,
        RemovedFromGroup = 0x00020,
        Picture = 0x00040,
        IsExecutive = 0x00080,
        UserStatusCode = 0x00100,
        PhoneNumber = 0x00200,
        UserTypeCode = 0x00400,
        VchatCd = 0x00800,
        BotProviderCd = 0x01000,
        BotCommand = 0x02000,
        /// <summary>
        /// 0x4000 is the last bit below ChargeBiz; the next free single bit is 0x10000.
        /// </summary>
        BotGroupCaht = 0x04000
    }
    /// <summary>
    /// Self, Contact and Virtual take 1, 2 and 3 from their position after Unknown. The members
    /// from Dummy on are pinned explicitly.
    /// </summary>
    public enum ContactType {
        Unknown = 0,
        Self,
        Contact,
        Virtual,
        Dummy = 4,
        PortalGroup = 5,
        PortalContact = 6,
        /// <summary>
        /// PortalUser is another name for PortalContact (6), so the two compare equal and ToString
        /// on 6 may yield either name.
        /// </summary>
        PortalUser = PortalContact,
        Normal = 7
    }
    public enum EmoticonSize {
        small = 0,
        large = 1
    }
    /// <summary>
    /// Codes are explicit and sparse, with gaps such as 2, 6 and 9–11. An integer in a gap still
    /// casts to this type without error but has no name; Enum.IsDefined tells named codes from
    /// unnamed ones. When adding a policy, use the number assigned to it rather than the next one
    /// in sequence.
    /// </summary>
    public enum FeaturePolicyCode {
        UserLimitation = 1,
        UserDeviceLimitationForMobile = 3,
        UserDeviceLimitationForPC = 4,
        ContactGroupLimitation = 5,
        MaintenanceAlertStartTime = 7,
        MaintenanceAlertEndTime = 8,
        MaximumPasswordAge = 12,
        SupportedClient = 13,
        LockScreenTimeoutPeriod = 14,
        ShowOrganizationChart = 15,
        /// <summary>
        /// From here the source pads several values with an extra space; this has no effect on the
        /// value.
        /// </summary>
        EnableSquareService =  16,
        EnablePresence =  17,
        PresenceAutoRefreshInterval =  18,
        PresenceRefreshProhibitTime =  19,
        EnableReadStatusCheck =  20,
        BackupMessageDurationForServer =  21,
        BackupMessageDurationForPC =  22,
        EnablePushForPC =  23,
        BackupChatroomDurationForServer =  24,
        BackupMessageDurationForMobile =  25,
        ServerEchoIntervalforPC = 26,
        RetryIntervalforPC =  27,
        ActiveDeviceSettingInterval = 30,
        EnableSecureChat = 31,
        EnableCopyForward = 32,
        MaximumChatMemberCount = 33,
        MaximumNoticeMemberCount = 34,
        MaximumMessageLength = 35,
        EnableExcelRTF = 36,
        MaximumAttachmentSize = 43,
        EnableAttachmentDownload = 44,
        UseCompressedMessage = 45,
        FirstRetryIntervalRangeforPC = 46,
        EnableChangeImToConf = 49,
        EnableVChatACVC = 50,
        ConferenceCall = 51,
        EnablePIMS = 52,
        EnableAnalyticsLogUpload = 55,
        EnableVchatLogging = 56,
        EnableReservationSending = 57,
        MaximumReservationMessageCount = 60,
        AddParticipantInAddOnMenu = 61,
        AddApplicationCount = 62,
        EnableUserIntegration = 65,
        EnableForwardAttachment = 84,
        EnableUploadAttachment = 85,
        SupportedAttachmentTypesforPC = 86,
        EnableStreamingAttachment = 94,
        EnableImportantMessage = 100,
        MaximumVChatMemberCount = 102,
        EnableVChatForPC = 103,
        EnableReservationVChat = 105,
        EnablePerfSDK = 111,
        EnableVChatP2PMode = 112,
        EnableVChatP2PModeDebug = 113,
        EnableSetEventWallpaper = 114,
        EnableClientLogging = 116,
        EnableReplyMessage = 117,
        ImportantMessageCount = 118,
        ImportantMessageNotiCount = 119,
        EventEffectStartTime = 122,
        EventEffectEndTime = 123,
        EnableTeams = 124,
        EnableVchatARDrawing = 125,
        EnableVchatSTT = 126,
        EnableZoom = 127,
        EnableUseCompanyMemberList = 129,
        MaximumVipMemberCount = 130,
        MaximumKeywordCount = 131,
        EnableAllowChatOnLogon = 132,
        EnableCreatePrivateOpenChat = 133,
        EnableSendFileOpenChat = 134,
        EnableDDOSDownloadAPI = 135,
        ShortHoldTimeDownloadAPI = 136,
        ShortIntervalDownladAPI = 137,
        MaxRequestCountDownloadAPI = 138,
        MaxMonitorCountDownloadAPI = 139,
        EnableSelvinixConnect = 141,
        MelrizoOpenChatAuthority = 142,
        EnableWatermarkForImageUpload = 143,
        AllowedEdmDomainList = 144,

        /// <summary>
        /// A separate range starts here: 901–902, then 3001–3003, then 4001. These are far from the
        /// 1–144 block, so range checks over the first block do not cover them.
        /// </summary>
        SecureGradeCode = 901,
        EncryptkeyforPCClient = 902,
        VChatCreateAuth = 3001,
        VChatSignUpUrl = 3002,
        VChatPolicyUrl = 3003,
        CanVoipCall = 4001
    }

    /// <summary>
    /// ContactAdded through ExtensionChanged are single bits and can be combined with |. As with
    /// ContactModifiedField, HasFlag(NotModified) is true for any value, so compare against
    /// NotModified with == instead.
    /// </summary>
    [Flags]
    public enum GroupPropertyUpdatedField {
        NotModified = 0x00,
        ContactAdded = 0x00001,
        ContactRemoved = 0x00002,
        NameChanged = 0x00004,
        ExternalUriChanged = 0x00008,
        ExtensionChanged = 0x00010,
        OrderChanged = 0x00011
    }

    /// <summary>
    /// PF has no explicit value, so it is 1, one more than IM.
    /// </summary>
    public enum IncommingType {
        IM = 0,
        PF
    }

    /// <summary>
    /// Explicit values 0 to 4 follow declaration order; the trailing comma after the last member is
    /// allowed and adds nothing.
    /// </summary>
    public enum LogonInProgressState {
        ProbeState = 0,//TCP, DNS
        DBLoadingState = 1,
        GetKeyState = 2,
        ChatroomSyncState = 3,
        TcpChannelAuthState = 4,
    }

    /// <summary>
    /// None is 3, so default(NCustomAlign) is Center, not None.
    /// </summary>
    public enum NCustomAlign {
        Center = 0,
        Left = 1,
        Right = 2,
        None = 3
    }
    /// <summary>
    /// default(NCustomTableType) is ReadOnly.
    /// </summary>
    public enum NCustomTableType {
        ReadOnly = 0,
        Selectable = 1,
        Editable = 2
    }

    /// <summary>
    /// default(PollStatus) is InProgress, since it holds 0; Delete and End must be set explicitly.
    /// </summary>
    public enum PollStatus {
        InProgress = 0,
        Delete = 1,
        End = 2
    }

    /// <summary>
    /// Two levels, with NormalInterval as the default.
    /// </summary>
    public enum PresencePollingPriority {
        NormalInterval = 0,
        HighPriority = 1
    }

    /// <summary>
    /// The numbers differ from SquarePresenceState for the same ideas: Away is 4 here, while 4
    /// there is AutoAway, and Leave is 6 here but 5 there. Casting one enum to the other by number
    /// gives the wrong state, for example SquarePresenceState.AutoAway (4) becomes
    /// PresenceState.Away. Map them member by member instead.
    /// </summary>
    public enum PresenceState {
        Offline = 0,
        Online = 1,
        Mobile = 2,
        DoNotDisturb = 3,
        Away = 4,
        AutoAway = 5,
        Leave = 6
    }
    /// <summary>
    /// default(ServerTarget) is Product (0); the other targets must be chosen explicitly.
    /// </summary>
    public enum ServerTarget {
        Product = 0,
        Stage = 1,
        DStage = 2,
        Dev = 3
    }
    /// <summary>
    /// Values 0 and 1 line up with false and true, so a converted bool lands on the expected
    /// member.
    /// </summary>
    public enum SquarePresenceMobile {
        NotInstalled = 0,
        Installed = 1
    }
    /// <summary>
    /// Unknown is 0 and is the default. DoNotDisturb is the only state with the same number (3) as
    /// in PresenceState.
    /// </summary>
    public enum SquarePresenceState {
        Unknown = 0,
        Available = 1,
        ManualAway = 2,
        DoNotDisturb = 3,
        AutoAway = 4,
        Leave = 5
    }
    /// <summary>
    /// Connected is 1 and NotConnected is 0, the default.
    /// </summary>
    public enum SquarePresenceTcpConn {
        NotConnected = 0,
        Connected = 1
    }
    /// <summary>
    /// Office is 0 and therefore the default.
    /// </summary>
    public enum SquareRemoteState {
        Office = 0,
        Remote = 1
    }

    /// <summary>
    /// Codes are grouped by thousands: 1xxx success, 2xxx auth, 3xxx chatroom and membership, 4xxx
    /// parameters, 6xxx database, 7xxx device, 8xxx protocol, 9xxx server. Some names share a
    /// value: NOT_REGISTERED_USER with AUTH_INVALID_USER (2002), MESSAGE_WRONG_PARAM with
    /// WRONG_PARAMETER_VALUE (4001), DB_ERROR_GENERAL with DATABASE_ERROR (6001), and
    /// SERVER_SESSION_CAPACITY_OVER with EXCEEDED_SESSION_COUNT_LIMIT (9001). For those values,
    /// ToString may return either name, and a switch may list only one of each pair. 0 has no name,
    /// so an unset value matches no code.
    /// </summary>
    public enum TcpResultCode {
        //success
        SUCCESS = 1000,
        /// <summary>
        /// SUCCESS_PARTIAL (1001) is a separate value from SUCCESS (1000), so a check for ==
        /// SUCCESS alone does not match it.
        /// </summary>
        SUCCESS_PARTIAL = 1001,

        //auth
        AUTH_INVALID_ACCESS_TOKEN = 2001,
        AUTH_INVALID_USER = 2002,
        AUTH_UNAUTHORIZED_ACCESS_TOKEN = 2003,
        AUTH_PERMISSION_DENIED_ACCESS_TOKEN = 2004,

        NOT_REGISTERED_USER = 2002,
        CHATROOM_NOT_EXIST = 3001,
        USER_NOT_CHATROOM_MEMBER = 3002,
        INVALID_RECEIVER = 3003,
        NOT_ENABLED_RECEIVER = 3004,
        EXCEEDED_CHATROOM_COUNT_LIMIT = 3005,
        NOT_SUPORTED_OPERATION = 3006,
        USER_NOT_CHATROOM_OWNER = 3007,
        INMEMORY_CHATROOM_NOT_EXIST = 3008,
        MEMBERSHIP_VIOLATION = 3009,

        NOT_ACCEPTED_DEVICE = 3101,
        NOT_ACCEPTED_USER = 3102,
        NOT_INVITED_MEMVER = 3103,
        ALREAD_ACCEPTED_DEVICE = 3104,
        ALREADY_ACCEPTED_BY_OTHER_DEVICE = 3105,

        BLOCKED_GROUP_RELATION = 3106,
        CHATBOT_VIOLATION = 3107,
        BLOCKED_CHATBOT_RELATION = 3108,

        GROUPCHAT_NOT_ALLOWED_BOT = 3110,
        PRIVATE_OPEN_CHAT_NOT_ALLOWED = 3120,
        OPEN_ID_GENERATION_FAIL = 3121,

        WRONG_PARAMETER_VALUE = 4001,

        /// <summary>
        /// These two are declared out of numeric order: the alarm limit is 4102, the message count
        /// limit 4101.
        /// </summary>
        EXCEEDED_IMPORTANT_MESSAGE_ALARM_COUNT_LIMIT = 4102,
        EXCEEDED_IMPORTANT_MESSAGE_COUNT_LIMIT = 4101,

        DATABASE_ERROR = 6001,

        EXCEEDED_SESSION_COUNT_LIMIT = 9001,

        MESSAGE_WRONG_PARAM = 4001,
        DB_ERROR_GENERAL = 6001,
        /// <summary>
        /// 7xxx codes concern devices; 8001 and 9000 are single codes in their groups.
        /// </summary>
        NOT_BOUNDED_DEVICE = 7001,
        RECEIVER_NO_DEVICE = 7002,
        PROTOCOL_DEPRECATED = 8001,
        INTERNAL_SERVER_ERROR = 9000,
        SERVER_SESSION_CAPACITY_OVER = 9001,
    }

    /// <summary>
    /// Members take 0, 1 and 2 by position, so default(TeamsLoginResult) is Success. Assign Fail or
    /// NoAccess explicitly when no result has arrived.
    /// </summary>
    public enum TeamsLoginResult {
        Success,
        NoAccess,
        Fail
    }

    /// <summary>
    /// Unknown is 0 and is what an unset value holds.
    /// </summary>
    public enum VCInfoType {
        Unknown = 0,
        Company = 1,
        Depth = 2,
        Device = 3
    }

    /// <summary>
    /// Values 0 to 4; default(VChatReserveEventType) is VCHAT_RESERVE_EVENT_TYPE_SUCCESS.
    /// </summary>
    public enum VChatReserveEventType {
        VCHAT_RESERVE_EVENT_TYPE_SUCCESS = 0,
        VCHAT_RESERVE_EVENT_TYPE_CANCEL = 1,
        VCHAT_RESERVE_EVENT_TYPE_MODIFY = 2,
        VCHAT_RESERVE_EVENT_TYPE_REMINDER = 3,
        VCHAT_RESERVE_EVENT_TYPE_START = 4
    }

}

namespace evlaVo.Messenger.SquareApi.Event {
    /// <summary>
    /// Every event delegate takes the sender and a dedicated args type. Some args types are shared,
    /// for example SessionParticipantEventHandlerArgs by the participant added, removed and
    /// connected events, and ConferenceEventArgs by start, leave and invite. Delegate types with
    /// identical signatures are still distinct types: an instance of one cannot be assigned to an
    /// event of another, though the same method group converts to either.
    /// </summary>
    public delegate void AddContactInitiatedEventHandler(object sender, AddContactEventHandlerArgs e);
    public delegate void AddRespPollDoneEventHandler(object sender, AddRespPollDoneEventHandlerArgs e);
    public delegate void MelrizoContactListEventHandler(object sender, MelrizoContactListEventHandlerArgs e);
    public delegate void ChangeImToConferenceSessionEventHandler(object sender, ChangeImToConferenceSessionEventHandlerArgs e);
    public delegate void ChatRoomTypeChangedEventHandler(object sender, ChatRoomTypeChangedDoneEventArgs e);
    public delegate void ChatroomEventHandler(object sender, ChatroomEventHandlerArgs e);
    public delegate void ClosePollListByOpeningEventHandler(object sender, ClosePollListByOpeningEventHandlerArgs e);
    public delegate void ConferenceInviteFailedEventHandler(object sender, ConferenceInviteFailedEventHandlerArgs e);
    /// <summary>
    /// Added and removed share one args type, so a handler that serves both events must tell them
    /// apart by which event it was attached to.
    /// </summary>
    public delegate void ConferenceParticipantAddedEventHandler(object sender, SessionParticipantEventHandlerArgs e);
    public delegate void ConferenceParticipantExpelledEventHandler(object sender, SessionParticipantExpelledEventHandlerArgs e);
    public delegate void ConferenceParticipantInvitedEventHandler(object sender, ConferenceParticipantEventHandlerArgs e);
    public delegate void ConferenceParticipantRemovedEventHandler(object sender, SessionParticipantEventHandlerArgs e);
    public delegate void ContactAddBlockedEventHandler(object sender, ContactAddBlockedEventHandlerArgs e);
    public delegate void ContactAddedEventHandler(object sender, ContactEventHandlerArgs e);
    public delegate void ContactAddedToGroupEventHandler(object sender, ContactGroupUpdatedEventHandlerArgs e);
    public delegate void ContactCopiedEventHandler(object sender, ContactCopiedEventHandlerArgs e);
    public delegate void ContactEnabledEventHandler(object sender, ContactEnabledEventHandlerArgs e);
        public delegate void ContactGetChatbotListEventHandler(object sender, ContactGetChatbotListEventHandlerArgs e);
    public delegate void ContactModifyEventHandler(object sender, ContactModifiedEventHandlerArgs e);
    public delegate void ContactMovedEventHandler(object sender, ContactMovedEventHandlerArgs e);
    public delegate void ContactRemovedEventHandler(object sender, ContactEventHandlerArgs e);
    public delegate void ContactRemovedFromGroupEventHandler(object sender, ContactGroupUpdatedEventHandlerArgs e);
    public delegate void CreatePollDoneEventHandler(object sender, CreatePollDoneEventHandlerArgs e);
    public delegate void CreatePollMaximumCountFail(object sender, CreatePollMaximumCountFailEventHandlerArgs e);
    public delegate void CreateVChatChannelDoneEventHandler(object sender, CreateVChatChannelDoneEventArgs e);
    public delegate void CreateVChatChannelFailedEventHandler(object sender, CreateVChatChannelFailedEventArgs e);
    public delegate void CreateVChatV2ChannelDoneEventHandler(object sender, CreateVChatV2ChannelDoneEventArgs e);
    public delegate void CreateVChatV2ChannelFailedEventHandler(object sender, CreateVChatV2ChannelFailedEventArgs e);
    public delegate void CreateWCEventHandler(object sender, CreateWCDoneEventHandlerArgs e);
    public delegate void DeleteEmoticonDoneEventHandler(object sender, DeleteEmoticonDoneEventHandlerArgs e);
    public delegate void DeleteImportantMessageByChatroomIdEventHandler(object sender, DeleteImportantMessageByChatroomIdEventHandlerArgs e);
    public delegate void DeletePollDoneEventHandler(object sender, DeletePollDoneEventHandlerArgs e);
    public delegate void DisconnectedEventHandler(object sender, DisconnectedEventHandlerArgs e);
    public delegate void EmoticonFileDownloadDoneEventHandler(object sender, EmoticonFileDownloadDoneEventHandlerArgs e);
    public delegate void EmoticonPreviewImageDownloadDoneEventHandler(object sender, EmoticonPreviewImageDownloadDoneEventHandlerArgs e);
    /// <summary>
    /// Initiated and Done share EndImSessionEventHandlerArgs, the same pairing used for the Start
    /// IM session and send IM message delegates below.
    /// </summary>
    public delegate void EndImSessionDoneEventHandler(object sender, EndImSessionEventHandlerArgs e);
    public delegate void EndImSessionInitiatedEventHandler(object sender, EndImSessionEventHandlerArgs e);
    public delegate void EndPollDoneEventHandler(object sender, EndPollDoneEventHandlerArgs e);
    public delegate void FileCopyFailedEventHandler(object sender, FileCopyFailedEventHandlerArgs e);
    public delegate void FileStreamingStatusEventHandler(object sender, FileStreamingStatusEventHandlerArgs e);
    public delegate void FileUploadFailEventHandler(object sender, FileUploadFailEventHandlerArgs e);
    public delegate void FileUploadStartEventHandler(object sender, FileUploadStartEventHandlerArgs e);
    public delegate void FileUploadSucceedEventHandler(object sender, FileUploadSucceedEventHandlerArgs e);
    public delegate void ForwardThumbnailDnldDoneEventHandler(object sender, ForwardThumbnailDnldEventHandlerArgs e);
    public delegate void ForwardUnreadMessageReceivedEventHandler(object sender, ForwardUnreadMessageEventArgs e);
    public delegate void GetBotCommandListEventHandler(object sender, GetBotCommandListEventHandlerArgs e);
    public delegate void GetConfigurationSettingEventHandler(object sender, GetConfigurationSettingEventHandlerArgs e);
    public delegate void GetEmoticonListDoneEventHandler(object sender, GetEmoticonListDoneEventHandlerArgs e);
        public delegate void GetPADrawerMenuEventHandler(object sender, GetPADrawerMenuEventHandlerArgs e);
    public delegate void GetProfileFailedEventHandler(object sender, GetProfileFailedEventHandlerArgs e);
    public delegate void GetProfileUpdateTimeEventHandler(object sender, GetProfileUpdateTimeEventHandlerArgs e);
    public delegate void GetScheduleListDoneEventHandler(object sender, GetScheduleListDoneEventHandlerArgs e);
    public delegate void GetSlackServicePolicyDoneEventHandler(object sender, GetSlackServicePolicyEventArgs e);
    public delegate void GetVChatActorListDoneEventHandler(object sender, GetVChatActorListDoneEventArgs e);
    public delegate void GetVChatAuthDoneEventHandler(object sender, GetVChatAuthDoneEventArgs e);
    public delegate void GetVChatReserveStatusDoneEventHandler(object sender, GetVChatReserveStatusEventArgs e);
    public delegate void GetVChatReserveStatusListDoneEventHandler(object sender, GetVChatReserveStatusListEventArgs e);
    public delegate void GetVChatV2ActorListFailedEventHandler(object sender, GetVChatV2ActorListFailedEventArgs e);
    public delegate void GetVChatVcFavoriteListDoneEventHandler(object sender, GetVChatVcFavoriteListEventArgs e);
    public delegate void GetVChatVcTreeDoneEventHandler(object sender, GetVChatVcTreeDoneEventArgs e);
    public delegate void GetVcConnectListDoneEventHandler(object sender, GetVcConnectListDoneEventArgs e);
    public delegate void GroupAddedEventHandler(object sender, GroupEventHandlerArgs e);
    public delegate void GroupPropertyUpdatedEventHandler(object sender, GroupEventHandlerArgs e);
    public delegate void GroupRemovedEventHandler(object sender, GroupEventHandlerArgs e);
    /// <summary>
    /// Three delegates, for noti, push and request-done, share ImportantMessageEventHandlerArgs;
    /// only the error case has its own args type.
    /// </summary>
    public delegate void ImportantMessageNotiEventHandler(object sender, ImportantMessageEventHandlerArgs e);
    public delegate void ImportantMessagePushEventHandler(object sender, ImportantMessageEventHandlerArgs e);
    public delegate void ImportantMsgRequestDoneEventHandler(object sender, ImportantMessageEventHandlerArgs e);
    public delegate void ImportantMsgRequestErrorEventHandler(object sender, ImportantMsgRequestErrorEventHandlerArgs e);
    public delegate void IncomingConferenceInviteEventHandler(object sender, IncomingConferenceInviteEventHandlerArgs e);
    public delegate void IncomingImSessionEventHandler(object sender, IncomingImSessionEventHandlerArgs e);
    public delegate void InstantMessageReadAckEventHandler(object sender, InstantMessageReadAckEventHandlerArgs e);
    public delegate void InviteAfterSettingPreviousMessageEventHandler(object sender, InviteAfterSettingPreviousMessageEventArgs e);
    public delegate void InvitedToConfereneEventHandler(object sender, ConferenceEventArgs e);
    public delegate void JoinVChatActorDoneEventHandler(object sender, JoinVChatActorDoneEventArgs e);
    public delegate void JoinVChatActorFailedEventHandler(object sender, JoinVChatActorFailedEventArgs e);
    public delegate void LastMessageUpdatedEventHandler(object sender, LastMessageUpdatedEventHandlerArgs e);
    public delegate void LeaveConferenceDoneEventHandler(object sender, ConferenceEventArgs e);
    public delegate void LeaveMonologueDoneEventHandler(object sender, MonologueEventArgs e);
    public delegate void LogoffDoneEventHandler(object sender, LogoffEventHandlerArgs e);
    public delegate void LogoffInitEventhandler(object sender, LogoffEventHandlerArgs e);
    /// <summary>
    /// LogonDone, LogonInit and LogonFailByMaxDeviceLimit share LogonEventHandlerArgs, while
    /// in-progress reports use LogonInProgressEventHandlerArgs.
    /// </summary>
    public delegate void LogonDoneEventHandler(object sender, LogonEventHandlerArgs e);
    public delegate void LogonFailByMaxDeviceLimitEventHandler(object sender, LogonEventHandlerArgs e);
    public delegate void LogonInPrgressEventHandler(object sender, LogonInProgressEventHandlerArgs e);
    public delegate void LogonInitEventHandler(object sender, LogonEventHandlerArgs e);
    public delegate void MessageReadAckChangedEventHandler(object sender, MessageReadAckChangedEventHandlerArgs e);
    public delegate void NotiUpdatedEventHandler(object sender, NotiUpdatedEventHandlerArgs e);
    public delegate void NotificationChangedEventHandler(object sender, NotificationChangedEventHandlerArgs e);
    public delegate void OpenGraphEventHandler(object sender, OpenGraphEventHandlerArgs e);
    public delegate void OptionsModifiedEventHandler(object sender, PublishOptionsEventHandlerArgs e);
    public delegate void OwnerChangedEventHandler(object sender, OwnerChangedEventHandlerArgs e);
    public delegate void ParticipantInputStateEventHandler(object sender, ParticipantInputStateEventHandlerArgs e);
    public delegate void ParticipantsProfileUpdatedEventHandler(object sender, ParticipantsProfileUpdatedEventHandlerArgs e);
    public delegate void PollFailedEventHandler(object sender, PollFailedEventHandlerArgs e);
    public delegate void ProbeStateDoneEventHandler(object sender, ProbeStateDoneEventHandlerArgs e);
    /// <summary>
    /// This delegate and the unread-count badge delegate take plain EventArgs, so those events
    /// carry no data beyond the sender.
    /// </summary>
    public delegate void ProbeStateSuccessEventHandler(object sender, EventArgs e);
    public delegate void ProfileByNameUpdatedEventHandler(object sender, ProfileByNameUpdatedEventHandlerArgs e);
    public delegate void ProfileUpdatedEventHandler(object sender, ProfileUpdatedEventHandlerArgs e);
    public delegate void ReactionEmojiChangedEventHandler(object sender, ReactionEmojiChangedEventHandlerArgs e);
    public delegate void ReadAckDoneEventHandler(object sender, ReadAckDoneEventHandlerArgs e);
    public delegate void ReadPollDoneEventHandler(object sender, ReadPollDoneEventHandlerArgs e);
    public delegate void ReadPollListDoneEventHandler(object sender, ReadPollListDoneEventHandlerArgs e);
    public delegate void RecallMessageEventHandler(object sender, RecallMessageEventArgs e);
    public delegate void ReceiveImMessageDoneEventHandler(object sender, ReceiveImMessageDoneEventHandlerArgs e);
    public delegate void RequestACEventHandler(object sender, RequestACDoneEventHandlerArgs e);
    public delegate void RespondentPollDoneEventHandler(object sender, RespondentPollDoneEventHandlerArgs e);
    public delegate void ResponsePollDoneEventHandler(object sender, ResponsePollDoneEventHandlerArgs e);
    public delegate void SendConferenceMessageDoneEventHandler(object sender, SendConferenceMessageEventHandlerArgs e);
    public delegate void SendEdmLinkFailedEventHandler(object sender, SendEdmLinkFailedEventHandlerArgs e);
    public delegate void SendImMessageDoneEventHandler(object sender, SendImMessageEventHandlerArgs e);
    public delegate void SendImMessageInitiatedEventHandler(object sender, SendImMessageEventHandlerArgs e);
    public delegate void SendMonologueMessageDoneEventHandler(object sender, SendMonologueMessageEventHandlerArgs e);
    public delegate void SessionPaticipantConnectedEventHandler(object sender, SessionParticipantEventHandlerArgs e);
    /// <summary>
    /// The off-time delegate passes OffTimeEventArgs.
    /// </summary>
    public delegate void SetOffTimeEventHandler(object sender, OffTimeEventArgs e);
    public delegate void StartAppMessageForwardbyContactEventHandler(object sender, StartAppMessageForwardByContactEventHandlerArgs e);
    public delegate void StartAppMessageForwardbyConversationEventHandler(object sender, StartAppMessageForwardByConversationEventHandlerArgs e);
    public delegate void StartConferenceDoneEventHandler(object sender, ConferenceEventArgs e);
    public delegate void StartFileForwardbyContactEventHandler(object sender, StartFileForwardbyContactEventHandlerArgs e);
    public delegate void StartFileForwardbyConversationEventHandler(object sender, StartFileForwardbyConversationEventHandlerArgs e);
    public delegate void StartImSessionDoneEventHandler(object sender, StartImSessionEventHandlerArgs e);
    public delegate void StartImSessionInitiatedEventHandler(object sender, StartImSessionEventHandlerArgs e);
    public delegate void StartMonologueDoneEventHandler(object sender, MonologueEventArgs e);
    public delegate void StartOpenChatDoneEventHandler(object sender, OpenChatEventArgs e);
    public delegate void TeamsLogonDoneEventHandler(object sender, TeamsLogonDoneEventArgs e);
    public delegate void TitleUpdatedEventHandler(object sender, TitleUpdatedEventHandlerArgs e);
    public delegate void UnderMaintenanceEventHandler(object sender, UnderMaintenanceEventHandlerArgs e);
    public delegate void UnreadCountBadgeUpdateEventHandler(object sender, EventArgs e);
    public delegate void UnreadCountChangedEventHandler(object sender, UnreadCountChangedEventHandlerArgs e);
    public delegate void VChatAcCreateJoinDoneEventHandler(object sender, VChatAcCreateJoinDoneEventArgs e);
    public delegate void VChatActorRemoveDoneEventHandler(object sender, VChatActorRemoveDoneEventArgs e);
    public delegate void VChatCallDoneEventHandler(object sender, VChatCallDoneEventArgs e);
    public delegate void VChatCallListDoneEventHandler(object sender, VChatCallListDoneEventArgs e);
    public delegate void VChatCancelEventHandler(object sender, VChatCancelEventArgs e);
    public delegate void VChatCancelRequestedEventHandler(object sender, VChatCancelRequestedEventArgs e);
    public delegate void VChatChangeEventHandler(object sender, VChatChangeEventArgs e);
    public delegate void VChatChangeRequestedEventHandler(object sender, VChatChangeRequestedEventArgs e);
    /// <summary>
    /// The VChat delegates come in pairs of a Requested form and a result form with separate args
    /// types, as with end, cancel, change, reject and start. A handler for one cannot be attached
    /// to the other's event.
    /// </summary>
    public delegate void VChatEndEventHandler(object sender, VChatEndEventArgs e);
    public delegate void VChatEndFailedEventHandler(object sender, VChatEndFailedEventArgs e);
    public delegate void VChatEndRequestedEventHandler(object sender, VChatEndRequestedEventArgs e);
    public delegate void VChatEnterMirrorDeviceEventHandler(object sender, VChatEnterMirrorDeviceEventArgs e);
    public delegate void VChatInviteDoneEventHandler(object sender, VChatInviteDoneEventArgs e);
    public delegate void VChatRejectEventHandler(object sender, VChatRejectEventArgs e);
    public delegate void VChatRejectRequestedEventHandler(object sender, VChatRejectRequestedEventArgs e);
    public delegate void VChatReserveCancelDoneEventHandler(object sender, VChatReserveCancelDoneEventArgs e);
    public delegate void VChatReserveDoneEventHandler(object sender, VChatReserveDoneEventArgs e);
    public delegate void VChatReserveFailedEventHandler(object sender, VChatReserveFailedEventArgs e);
    public delegate void VChatReserveUpdateDoneEventHandler(object sender, VChatReserveUpdateDoneEventArgs e);
    public delegate void VChatReserveUpdateFailedEventHandler(object sender, VChatReserveUpdateFailEventArgs e);
    public delegate void VChatSTTStatusChangeDoneEventHandler(object sender, VChatSTTStatusChangeDoneEventHandlerArgs e);
    public delegate void VChatStartEventHandler(object sender, VChatStartEventArgs e);
    public delegate void VChatStartRequestedEventHandler(object sender, VChatStartRequestedEventArgs e);
    public delegate void VChatStatusUpdateEventHandler(object sender, VChatStatusUpdatedEventArgs e);
    public delegate void VChatTimeoutRequestedEventHandler(object sender, VChatTimeoutRequestedEventArgs e);
    public delegate void VChatVcSearchDoneEventHandler(object sender, VChatVcSearchDoneEventArgs e);
    public delegate void VIVChatVcLayoutListEventHandler(object sender, VIVChatVcLayoutListEventArgs e);
    public delegate void ZoomJoinMeetingEventHandler(object sender, ZoomJoinMeetingEventHandlerArgs e);
}

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry {
    /// <summary>
    /// KeywordList is 0 and the default; VipAlarmList is 1.
    /// </summary>
    public enum SettingType {
        KeywordList = 0,
        VipAlarmList = 1
    }
}
