/*
 * Turns encrypted TCP frames into queued work and runs worker loops that drain those queues, plus
 * JSON response entries and event-argument types for the messenger API. HandleIncoming decrypts
 * and parses a frame, then either attaches it to a pending request with the same request id or
 * wraps it in a new handler, and in both cases passes it to RequestQueues.TryEnqueue under the
 * frame's kind. ProcessQueue runs a loop over one queue, priority or normal, handing each item to
 * DispatchMessage, which calls Prepare or OnSent and OnFailed on the request. The static
 * MessageReceiver.stopRequested flag is the shared signal that ends each loop once its queue is
 * empty.
 */
namespace Presence2
{
  using System;
  using System.Threading;
  using Google.ProtocolBuffers;
  using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

  /// <summary>
  /// Every member is static, so the instance constructor carries no state and callers use the type
  /// directly.
  /// </summary>
  internal class MessagePump
  {
    public MessagePump() {}
    
    /// <summary>
    /// Pause taken after a poll finds the queue empty, so an idle worker yields its thread instead
    /// of spinning on Dequeue.
    /// </summary>
    private static readonly int SleepIntervalMs = 1;
    /// <summary>
    /// Blocks the calling thread until a stop is requested and the chosen queue is empty, so each
    /// queue needs its own dedicated thread; the queue is created first so the loop has one to read
    /// from.
    /// </summary>
    internal static void ProcessQueue(bool isPriorityQueue)
    {
      RequestQueues.CreateQueue(isPriorityQueue);
      while (true) {
        try {
          // A stop request alone does not end the loop: items already queued, or added while
          // draining, are still dispatched, and the loop exits only when the count reaches zero.
          if (MessageReceiver.stopRequested) {
            if (RequestQueues.GetQueueCount(isPriorityQueue) == 0) {
              break;
            }
          }
          // A null item means nothing was waiting, which leads to the short sleep rather than a
          // dispatch.
          QueueItem item = RequestQueues.Dequeue(isPriorityQueue);
          if (item == null) {
            Thread.Sleep(SleepIntervalMs);
          } else {
            DispatchMessage(item.Destination, item.Request);
          }
        } catch (Exception exception) {
          evlaVo.Messenger.Utility.Log.AppLog.Error(exception.ToString());
        }
      }
      // Runs only after the loop has exited, so any item enqueued after the final zero count check
      // is discarded here.
      RequestQueues.ClearQueue(isPriorityQueue);
    }
    /// <summary>
    /// Any exception thrown by the request's own methods is caught and logged with the kind, so it
    /// never reaches the worker loop.
    /// </summary>
    internal static void DispatchMessage(MessageKind kind, IQueuedRequest request)
    {
      try {
        // The seven listed kinds are the server-pushed kinds HandleIncoming wraps in new handlers,
        // and they get Prepare; other kinds, such as ServerEchoReply under which a matched pending
        // request is enqueued, take the default branch.
        switch (kind) {
        case MessageKind.ClientEcho:
        case MessageKind.ForwardOnlineMessage:
        case MessageKind.ForwardUnreadMessage:
        case MessageKind.AlternativePushRequest:
        case MessageKind.NotificationRequest:
        case MessageKind.TypingUpdated:
        case MessageKind.ConnectionReset:
          request.Prepare();
          break;
        default:
          // OnSent is called before OnFailed, and both are called for every kind outside the list
          // above.
          request.OnSent();
          request.OnFailed();
          break;
        }
      } catch (Exception exception) {
        // The format text is looked up by number from StringResources and filled with the kind
        // name and the exception text.
        evlaVo.Messenger.Utility.Log.AppLog.Error(StringResources.ReadPrefixedString(72925), new object[] {kind.ToString(), exception.ToString()});
      }
    }
    /// <summary>
    /// Whatever fails in decryption, parsing, lookup or queuing is caught at the end, so a bad
    /// frame is logged and dropped without affecting later frames.
    /// </summary>
    internal static void HandleIncoming(MessageKind kind, byte[] payload)
    {
      try {
        byte[] byteArray = null;
        // Only ChannelAuthReply frames are decrypted with the channel auth key; every other kind
        // uses the general encryption key.
        if (kind == MessageKind.ChannelAuthReply) {
          byteArray = SecureFrameworkInterop.DecryptWithChannelAuthKey(payload);
        } else {
          byteArray = SecureFrameworkInterop.DecryptWithEncryptionKey(payload);
        }
        // The kind selects the protobuf message type, and the request id is read from that parsed
        // message.
        IMessageLite message = TcpMessageHelper.ParseMessage(kind, byteArray);
        long requestId = TcpMessageHelper.GetRequestId(kind, message);
        // A match here means the frame answers a request this side sent earlier and is still
        // waiting on.
        IQueuedRequest pending = AckSender.FindPendingRequest(requestId);
        if (pending != null) {
          // The three listed reply kinds are logged at Debug and every other matched reply at
          // Info, so these replies stay out of Info-level logs.
          switch (kind) {
          case MessageKind.ServerEchoReply:
          case MessageKind.SubscribeTypingStatusReply:
          case MessageKind.UnsubscribeTypingStatusReply:
            evlaVo.Messenger.Utility.Log.AppLog.Debug(StringResources.ReadPrefixedString(72960), new object[] {
              MessageCodeTable.MessageCodes[kind], 
              requestId});
            break;
          default:
            evlaVo.Messenger.Utility.Log.AppLog.Info(StringResources.ReadPrefixedString(72960), new object[] {
              MessageCodeTable.MessageCodes[kind], 
              requestId});
            break;
          }
          // The parsed reply is stored on the waiting request before queuing, so the worker finds
          // the payload already attached when it dispatches the request under the reply's kind.
          pending.SetPayload(message);
          RequestQueues.TryEnqueue(kind, pending);
        } else {
          // No waiting request means the frame was pushed by the server, so a new handler is built
          // for it below.
          if (kind == MessageKind.ClientEcho || kind == MessageKind.TypingUpdated) {
            evlaVo.Messenger.Utility.Log.AppLog.Debug(StringResources.ReadPrefixedString(73027), new object[] {
              MessageCodeTable.MessageCodes[kind], 
              requestId});
          } else {
            evlaVo.Messenger.Utility.Log.AppLog.Info(StringResources.ReadPrefixedString(73027), new object[] {
              MessageCodeTable.MessageCodes[kind], 
              requestId});
          }
          // Each as cast yields null when the parsed message is not of that type, and the handler
          // is then built with a null message.
          ClientEcho clientEcho = message as ClientEcho;
          IQueuedRequest handler = null;
          switch (kind) {
          case MessageKind.ClientEcho:
            handler = new ClientEchoHandler(clientEcho);
            break;
          case MessageKind.ForwardOnlineMessage:
            ForwardOnlineMessage onlineMessage = message as ForwardOnlineMessage;
            handler = new ForwardOnlineMessageHandler(onlineMessage);
            break;
          case MessageKind.ForwardUnreadMessage:
            ForwardUnreadMessage unreadMessage = message as ForwardUnreadMessage;
            // Unlike the other handlers, this one also receives the decrypted bytes along with the
            // parsed message.
            handler = new ForwardUnreadMessageHandler(unreadMessage, byteArray);
            break;
          case MessageKind.AlternativePushRequest:
            AlternativePushRequest pushRequest = message as AlternativePushRequest;
            handler = new AlternativePushHandler(pushRequest);
            break;
          case MessageKind.NotificationRequest:
            NotificationRequest notificationRequest = message as NotificationRequest;
            handler = new NotificationRequestTask(notificationRequest);
            break;
          case MessageKind.TypingUpdated:
            TypingUpdated typingUpdated = message as TypingUpdated;
            handler = new TypingUpdatedHandler(typingUpdated);
            break;
          case MessageKind.ConnectionReset:
            ConnectionReset connectionReset = message as ConnectionReset;
            handler = new ConnectionResetHandler(connectionReset);
            break;
          // Kinds without a case here are logged and dropped, and nothing is enqueued for them.
          default:
            evlaVo.Messenger.Utility.Log.AppLog.Info(StringResources.ReadPrefixedString(73094), new object[] {kind});
            break;
          }
          if (handler != null) {
            RequestQueues.TryEnqueue(kind, handler);
          }
        }
      } catch (Exception exception) {
        evlaVo.Messenger.Utility.Log.AppLog.Error(StringResources.ReadPrefixedString(73129), new object[] {kind.ToString(), exception.ToString()});
      }
    }
  }
  
  internal class EmptyStateHolder
  {
    public EmptyStateHolder() {}
  }
  
  internal class EmptyConfigHolder
  {
    public EmptyConfigHolder() {}
  }
}

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;

  /// <summary>
  /// Holds the groupList array of a JSON response, with each element read into an InternalGroup
  /// through the DataMember names.
  /// </summary>
  [DataContract]
  internal class MakeGroupResponseEntry : BaseJsonEntry
  {
    [DataMember(Name="groupList")]
    public IEnumerable<InternalGroup> GroupList;
    public MakeGroupResponseEntry() {}
    [DataContract]
    public class InternalGroup
    {
      [DataMember(Name="groupName")]
      public string GroupName;
      [DataMember(Name="order")]
      public long Order;
      [DataMember(Name="groupID")]
      public long GroupId;
      public InternalGroup() {}
    }
  }
}

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
  using System.Runtime.Serialization;

  [DataContract]
  internal class ModifyGroupMemberResponseEntry : BaseJsonEntry
  {
    public ModifyGroupMemberResponseEntry() {}
  }
}

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
  using System.Runtime.Serialization;
  using Newtonsoft.Json;
  using Newtonsoft.Json.Converters;

  /// <summary>
  /// Each DataMember name is the exact JSON key, so renaming a field in C# leaves the wire format
  /// unchanged, but changing a Name breaks matching.
  /// </summary>
  [DataContract]
  public class NotificationChatMessageEntry : BaseJsonEntry
  {
    /// <summary>
    /// StringEnumConverter makes Newtonsoft read and write this field as an enum member name rather
    /// than a number.
    /// </summary>
    [DataMember(Name="type")]
    [JsonConverter(typeof(StringEnumConverter))]
    public NotificationType Type;
    [DataMember(Name="userId")]
    public long UserId;
    [DataMember(Name="data1")]
    public string Data1;
    [DataMember(Name="data2")]
    public string Data2;
    [DataMember(Name="data3")]
    public string Data3;
    [DataMember(Name="data4")]
    public string Data4;
    [DataMember(Name="data5")]
    public string Data5;
    [DataMember(Name="data6")]
    public string Data6;
    [DataMember(Name="data7")]
    public string Data7;
    [DataMember(Name="data8")]
    public string Data8;
    [DataMember(Name="data9")]
    public string Data9;
    [DataMember(Name="data10")]
    public string Data10;
    [DataMember(Name="msgBeforeInviteCode")]
    public string MsgBeforeInviteCode;
    /// <summary>
    /// These flags are plain strings, so callers must parse or compare the text themselves.
    /// </summary>
    [DataMember(Name="isAutoReject")]
    public string IsAutoReject;
    [DataMember(Name="isVchatIncoming")]
    public string IsVchatIncoming;
    [DataMember(Name="isReservedVchat")]
    public string IsReservedVchat;
    /// <summary>
    /// The C# name differs from the key, and both attributes pin the key to isInstantStart for
    /// either serializer.
    /// </summary>
    [DataMember(Name="isInstantStart")]
    [JsonProperty("isInstantStart")]
    public string IsInstantStartVchat;
    public NotificationChatMessageEntry() {}
    public enum CUSTOM_MESSAGE_TYPE
    {
      PlatformSettingChanged, 
      UserSettingChanged, 
      ReactionEmojiChanged,
    }
    
    /// <summary>
    /// Member names are the text compared against the type field, so they must keep their exact
    /// spelling, including the mixed casing styles.
    /// </summary>
    public enum NotificationType
    {
      Enter, 
      Leave, 
      Enabled, 
      Disabled, 
      Deregistered, 
      Owner_Changed, 
      Owner_Changed_By_System, 
      Expelled, 
      JOIN, 
      SECURE_INVITED, 
      SECURE_ACCEPTED, 
      SECURE_KEY_REFRESHED, 
      SECURE_KEY_LOST, 
      ChatRoom_Destroyed_By_Owner, 
      CHATROOM_TITLE_UPDATED, 
      CHATROOM_NOTI_UPDATED, 
      CHATROOM_ALARM_UPDATED, 
      CHATROOM_NICKNAME_UPDATED, 
      CHATROOM_PROFILE_UPDATED, 
      VCHATSTART, 
      VCHATEND, 
      VCHATENTER, 
      VCHATREJECT, 
      VCHATTIMEOUT, 
      VCHATCANCEL, 
      VCHATCHANGE, 
      VCHATINVITE, 
      VCHATCALL, 
      VCHAT_VC_RELEASE, 
      VCHAT_ENTER_ONLY_VCROOM, 
      VCHAT_LEAVE_ONLY_VCROOM, 
      CHATROOM_TYPE_CHANGED_TO_GROUP, 
      RESERVE_CHATREQUEST_FAIL, 
      IMPORTANT_MESSAGE_REGIST, 
      IMPORTANT_MESSAGE_CANCEL, 
      IMPORTANT_MESSAGE_ALARM_REGIST, 
      IMPORTANT_MESSAGE_ALARM_CANCEL, 
      IMPORTANT_MESSAGE_ALARM_NOTI, 
      CUSTOM_MESSAGE, 
      CHATROOM_JOIN_REQUESTED, 
      CHATROOM_JOIN_ALLOWED, 
      CHATROOM_JOIN_DISALLOWED,
    }

    public enum InviteTime
    {
      ONE_HOUR,
      SIX_HOUR,
      TWO_DAY,
    }
  }
}

namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using Newtonsoft.Json;

  [DataContract]
  public class SearchLoginIDResponseEntry : BaseJsonEntry
  {
    /// <summary>
    /// JsonProperty and DataMember carry the same key names, so the entry maps the same way under
    /// either serializer.
    /// </summary>
    [DataMember(Name="userSearchResult")]
    [JsonProperty("userSearchResult")]
    public SearchResultList UserSearchResults;
    public SearchLoginIDResponseEntry() {}
    [DataContract]
    public class SearchResultList
    {
      [JsonProperty("hasMore")]
      [DataMember(Name="hasMore")]
      public bool HasMore;
      [JsonProperty("searchResultCount")]
      [DataMember(Name="searchResultCount")]
      public int searchResultCount;
      /// <summary>
      /// The initializer gives an empty list when the object is built through its constructor, so
      /// callers can enumerate Users without a null check in that case.
      /// </summary>
      [DataMember(Name="searchResultList")]
      [JsonProperty("searchResultList")]
      public IEnumerable<GetProfileResponseEntry> Users = new List<GetProfileResponseEntry>();
      public SearchResultList() {}
    }
  }
}

namespace evlaVo.Messenger.SquareApi.Enumeration
{
  public static class ContactModifiedFieldExtension
  {
    /// <summary>
    /// Returns true when target and state share at least one bit, not when all of state is set; if
    /// state combines two flags, one match is enough, and a zero state always gives false.
    /// </summary>
    public static bool Has(this ContactModifiedField target, ContactModifiedField state)
    {
      return (target & state) != 0;
    }
  }
}

namespace evlaVo.Messenger.SquareApi.Event
{
  using System;
  using System.Collections.Generic;
  using evlaVo.Messenger.SquareApi.Model;

  /// <summary>
  /// The caller's list itself is stored, not a copy, so later changes to that list show through
  /// Contacts.
  /// </summary>
  public class FormPresenceChangedEventArgs : EventArgs
  {
    private List<IContact> contacts;
    public FormPresenceChangedEventArgs(List<IContact> contacts)
    {
      this.contacts = contacts;
    }
    public List<IContact> Contacts
    {
      get {
        return contacts;
      }
    }
  }
}

namespace evlaVo.Messenger.SquareApi.Event
{
  using System;
  using evlaVo.Messenger.SquareApi.Model;

  public class ContactPresenceChangedEventArgs : EventArgs
  {
    private IContact contact;
    public ContactPresenceChangedEventArgs(IContact contact)
    {
      this.contact = contact;
    }
    public IContact Contact
    {
      get {
        return contact;
      }
    }
  }
}

namespace evlaVo.Messenger.SquareApi.Event
{
  using System;

  /// <summary>
  /// The constructor and setter are internal, so only this assembly creates these arguments or
  /// changes Success, while handlers outside it can only read it.
  /// </summary>
  public class AsyncResultEventHandlerArgs : EventArgs
  {
    private bool success;
    internal AsyncResultEventHandlerArgs(bool success)
    {
      Success = success;
    }
    public bool Success
    {
      get {
        return success;
      }
      internal set {
        success = value;
      }
    }
  }
}

namespace evlaVo.Messenger.SquareApi.Event
{
  /// <summary>
  /// The login id and user id fields are internal, so handlers outside this assembly see only
  /// Success.
  /// </summary>
  public class AddContactEventHandlerArgs : AsyncResultEventHandlerArgs
  {
    internal string ContactLoginId;
    internal long ContactUserId;
    internal AddContactEventHandlerArgs(string loginId, long userId, bool success) : base(success)
    {
      ContactLoginId = loginId;
      ContactUserId = userId;
    }
  }
}

namespace evlaVo.Messenger.SquareApi.Event
{
  using System;
  using evlaVo.Messenger.SquareApi.Model;

  public class ChatroomEventHandlerArgs : EventArgs
  {
    private ISession session;
    /// <summary>
    /// Takes the concrete Session entity but exposes it only as ISession.
    /// </summary>
    internal ChatroomEventHandlerArgs(evlaVo.Messenger.SquareApi.Entity.Session session)
    {
      Session = session;
    }
    public ISession Session
    {
      get {
        return session;
      }
      private set {
        session = value;
      }
    }
  }
}

namespace evlaVo.Messenger.SquareApi.Event
{
  using System;
  using evlaVo.Messenger.SquareApi.Enumeration;
  using evlaVo.Messenger.SquareApi.Model;

  public class ContactGroupUpdatedEventHandlerArgs : EventArgs
  {
    public IGroup Group;
    public IContact Contact;
    public ContactModifiedField Type;
    internal ContactGroupUpdatedEventHandlerArgs(IGroup group, IContact contact, ContactModifiedField type)
    {
      Group = group;
      Contact = contact;
      Type = type;
    }
  }
}

namespace evlaVo.Messenger.SquareApi.Event
{
  using evlaVo.Messenger.SquareApi.Model;

  public class OpenChatEventArgs : AsyncResultEventHandlerArgs
  {
    private ISession openChat;
    private int errorCode;
    /// <summary>
    /// This overload always sets ErrorCode to 0, so a failure built through it carries no code.
    /// </summary>
    internal OpenChatEventArgs(ISession openChat, bool success) : base(success)
    {
      OpenChat = openChat;
      ErrorCode = 0;
    }
    internal OpenChatEventArgs(ISession openChat, bool success, int errorCode) : base(success)
    {
      OpenChat = openChat;
      ErrorCode = errorCode;
    }
    public ISession OpenChat
    {
      get {
        return openChat;
      }
      internal set {
        openChat = value;
      }
    }
    public int ErrorCode
    {
      get {
        return errorCode;
      }
      internal set {
        errorCode = value;
      }
    }
  }
}

namespace evlaVo.Messenger.SquareApi.Event
{
  using System.Collections.Generic;
  using evlaVo.Messenger.SquareApi.Model;

  public class ConferenceEventArgs : AsyncResultEventHandlerArgs
  {
    private IConference conference;
    private int errorCode;
    private List<long> invalidReceivers;
    /// <summary>
    /// This overload sets ErrorCode to 0 and leaves InvalidReceivers null, so readers must check it
    /// for null before use.
    /// </summary>
    internal ConferenceEventArgs(IConference conference, bool success) : base(success)
    {
      Conference = conference;
      ErrorCode = 0;
    }
    internal ConferenceEventArgs(IConference conference, bool success, int errorCode, List<long> invalidReceivers) : base(success)
    {
      Conference = conference;
      ErrorCode = errorCode;
      InvalidReceivers = invalidReceivers;
    }
    public IConference Conference
    {
      get {
        return conference;
      }
      internal set {
        conference = value;
      }
    }
    public int ErrorCode
    {
      get {
        return errorCode;
      }
      internal set {
        errorCode = value;
      }
    }
    public List<long> InvalidReceivers
    {
      get {
        return invalidReceivers;
      }
      internal set {
        invalidReceivers = value;
      }
    }
  }
}

namespace evlaVo.Messenger.SquareApi.Event
{
  using evlaVo.Messenger.SquareApi.Model;

  public class MonologueEventArgs : AsyncResultEventHandlerArgs
  {
    private IMonologue monologue;
    private int errorCode;
    /// <summary>
    /// Same pattern as the open-chat arguments: this overload fixes ErrorCode at 0, and the other
    /// overload takes an explicit code.
    /// </summary>
    internal MonologueEventArgs(IMonologue monologue, bool success) : base(success)
    {
      Monologue = monologue;
      ErrorCode = 0;
    }
    internal MonologueEventArgs(IMonologue monologue, bool success, int errorCode) : base(success)
    {
      Monologue = monologue;
      ErrorCode = errorCode;
    }
    public IMonologue Monologue
    {
      get {
        return monologue;
      }
      internal set {
        monologue = value;
      }
    }
    public int ErrorCode
    {
      get {
        return errorCode;
      }
      internal set {
        errorCode = value;
      }
    }
  }
}

namespace evlaVo.Messenger.SquareApi.Event
{
  using evlaVo.Messenger.SquareApi.Model;

  public class ContactEventHandlerArgs : AsyncResultEventHandlerArgs
  {
    private IContact contact;
    private string uri;
    private bool isBlocked;
    /// <summary>
    /// The setters are private, so contact, uri and blocked state are fixed at construction and
    /// only Success can later change inside this assembly.
    /// </summary>
    public ContactEventHandlerArgs(IContact contact, string uri, bool success, bool isBlocked) : base(success)
    {
      Contact = contact;
      Uri = uri;
      IsBlocked = isBlocked;
    }
    public IContact Contact
    {
      get {
        return contact;
      }
      private set {
        contact = value;
      }
    }
    public string Uri
    {
      get {
        return uri;
      }
      private set {
        uri = value;
      }
    }
    public bool IsBlocked
    {
      get {
        return isBlocked;
      }
      private set {
        isBlocked = value;
      }
    }
  }
}
