/*
 * Declares the numeric codes for message kinds, notification kinds, open-chat visibility, proxy
 * mode, reservation operations and the Vchat actor, channel, forced-quit, notice and request
 * kinds. Every member has an explicit integer, so the numbers, not the declaration order, fix each
 * value. Several lists skip numbers or list members out of numeric order.
 */
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb
{
  public enum MsgType {
    TEXT = 0,
    MEDIA = 1,
    CUSTOM = 2,
    RECALL = 3,
    NOTI = 4,
    READ_ACK = 5,
    DELIVERY_ACK = 6,
    RTF = 7,
    NCUSTOM = 8,
    VCHAT = 9,
    UNSEAL = 10,
    APP = 11,
    WELCOME = 12,
    UPDATED_TEXT = 15,
    UPDATED_RTF = 16,
    ADAPTIVE_CARD = 19,
    UPDATED_ADAPTIVE_CARD = 20,
    VOIP_CALL_SETUP = 30,
    MOBILE_DEREG = 31,
    // FILE bodies are zipped like RTF ones, so it is RTF's number.
    FILE = RTF,
    /// <summary>
    /// Values 13, 14, 17, 18 and 21 are declared after 31 but fill gaps among the earlier members.
    /// Because FILE equals RTF, two names share 7, and converting 7 to a string may give either
    /// name.
    /// </summary>
    SYSTEM_QUIT = 13,
    TEXT_AS_RICH = 14,
    LOCAL_ASSET_FILE = 17,
    CPAAS_TEXT = 18,
    CPAAS_MEDIA = 21,
  }

  public enum NotiType {
    ENTER = 0,
    LEAVE = 1,
    ENABLED = 2,
    DISABLED = 3,
    DEREGISTERED = 4,
    OWNER_CHANGED = 5,
    OWNER_CHANGED_BY_SYSTEM = 6,
    EXPELLED = 7,
    JOIN = 8,
    CHATROOM_DESTROYED_BY_OWNER = 20,
    CHATROOM_TITLE_UPDATED = 21,
    CHATROOM_PROFILE_UPDATED = 22,
    CHATROOM_MEMBER = 23,
    CHATROOM_MSG_TTL_UPDATED = 24,
    CHATROOM_DESTROYED_BY_MIGRATION = 25,
    CHATROOM_NOTI_UPDATED = 26,
    CHATROOM_TYPE_CHANGED_TO_GROUP = 27,
    RESERVE_CHATREQUEST_FAIL = 28,
    CHATROOM_ALARM_UPDATED = 29,
    /// <summary>
    /// Numbers 200 to 203 are grouped with the chat-room members by name only. In numeric order
    /// they fall between SETTING_UPDATED (70) and CUSTOM_MESSAGE (1001).
    /// </summary>
    CHATROOM_NICKNAME_UPDATED = 200,
    CHATROOM_JOIN_PERMIT_REQUESTED = 201,
    CHATROOM_JOIN_DISALLOWED = 202,
    CHATROOM_JOIN_BLOCKED = 203,
    SECURE_INVITED = 30,
    SECURE_ACCEPTED = 31,
    SECURE_KEY_LOST = 32,
    SECURE_KEY_REFRESHED = 33,
    IMPORTANT_MESSAGE_REGIST = 41,
    IMPORTANT_MESSAGE_CANCEL = 42,
    IMPORTANT_MESSAGE_ALARM_REGIST = 43,
    IMPORTANT_MESSAGE_ALARM_CANCEL = 44,
    IMPORTANT_MESSAGE_ALARM_UPDATE = 45,
    IMPORTANT_MESSAGE_ALARM_NOTI = 46,
    RESERVE_CHAT_REGISTER = 51,
    RESERVE_CHAT_UPDATED = 52,
    RESERVE_CHAT_CANCELED = 53,
    RESERVE_CHAT_FIRED = 54,
    CPAAS_MESSAGE_UNREAD = 60,
    SETTING_UPDATED = 70,
    CUSTOM_MESSAGE = 1001,
  }

  public enum OpenChatType {
    PUBLIC = 0,
    PRIVATE = 1,
  }

  public enum ProxyOption {
    /// <summary>
    /// Only 0 is named, so a default-initialized ProxyOption is GATEWAY_MODE.
    /// </summary>
    GATEWAY_MODE = 0,
  }

  public enum ReserveOperationType {
    RESERVE_REGISTER = 0,
    RESERVE_CANCEL = 1,
    RESERVE_SENDNOW = 2,
  }

  public enum VchatActorType {
    ChatOnly = 0,
    ChatAndAudio = 1,
    AC = 2,
    VC = 3,
  }

  public enum VchatChannelType {
    NORMAL = 0,
    ENABLE_AC = 1,
    ADVANCE = 2,
  }

  /// <summary>
  /// An integer cast to this enum that matches no member, such as 2, keeps its number but has no
  /// name.
  /// </summary>
  public enum VchatForceQuitType {
    QUIT_ONLY_VC = 0,
    EXCESS_USERLIMIT = 1,
  }

  public enum VchatNotiType {
    VCHATSTART = 0,
    VCHATEND = 1,
    VCHATENTER = 2,
    VCHATREJECT = 3,
    VCHATCANCEL = 4,
    VCHATTIMEOUT = 5,
    VCHATINVITE = 6,
    VCHATCHANGE = 7,
    VCHATCALL = 8,
    VCHAT_RESERVE_START = 9,
    VCHAT_RESERVE_EVENT_TYPE_REMINDER = 10,
    VCHAT_ENTER_ONLY_VCROOM = 11,
    VCHAT_LEAVE_ONLY_VCROOM = 12,
    VCHAT_RESERVE_EVENT_TYPE_CANCEL = 13,
    VCHAT_RESERVE_EVENT_TYPE_START = 14,
    VCHAT_VC_RELEASE = 15,
  }

  /// <summary>
  /// Request codes run from 0 to 12 with no gaps.
  /// </summary>
  public enum VchatRequestType {
    VCHAT_CREATE = 0,
    VCHAT_JOIN = 1,
    VCHAT_REJECT = 2,
    VCHAT_SWITCH = 3,
    VCHAT_FEEDBACK = 4,
    VCHAT_CALL = 5,
    VCHAT_CREATE_AC = 6,
    VCHAT_CREATE_CANCEL = 7,
    VCHAT_JOIN_CANCEL = 8,
    VCHAT_REMOVE = 9,
    VCHAT_RESERVED_START = 10,
    VCHAT_RESERVED_START_NOTI = 11,
    VCHAT_FORCE_QUIT = 12,
  }
}
