/*
 * Builds one protocol-buffer file descriptor when the type is first used and publishes, for each
 * of the 115 message types it declares, a message descriptor and a reflection-based field accessor
 * table. The static constructor decodes a Base64 string from StringResources into descriptor
 * bytes. It passes them, with the C# options descriptor as the one dependency, to the protobuf
 * library, which calls back into AssignDescriptors with the built FileDescriptor.
 * AssignDescriptors stores that root first, then walks its MessageTypes by index and pairs each
 * entry with a FieldAccessorTable whose property names also come from StringResources. Code that
 * reads these internal static fields gets usable values only once the type initializer has
 * finished.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.FieldAccess;
using Presence2;

namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {

  /// <summary>
  /// DebuggerNonUserCode makes debuggers treat the whole class as non-user code, so stepping does
  /// not stop inside its long setup. The class is static and holds no per-instance state:
  /// everything it owns is filled in once by the type initializer and then only read.
  /// </summary>
  [System.Diagnostics.DebuggerNonUserCode]
  public static class MsgFrontend {

    #region Extension registration
    /// <summary>
    /// The body is empty, so calling this adds nothing to the registry. Because the class has an
    /// explicit static constructor, the first call to this method, like any other static member
    /// access, still runs the full descriptor build first. AssignDescriptors calls it before the C#
    /// options registration so that the file's own extensions, if any were declared, would be added
    /// in the usual order.
    /// </summary>
    public static void RegisterAllExtensions(ExtensionRegistry registry) {
    }
    #endregion

    #region Static variables
    /// <summary>
    /// Each descriptor field is assigned exactly once, inside AssignDescriptors, from
    /// Descriptor.MessageTypes at a fixed index. It stays null until the static constructor has
    /// run. Message classes read it instead of searching the file by name, so a change to the
    /// message order in the descriptor data has to be matched by a change to the index used here.
    /// </summary>
    internal static MessageDescriptor ConnectionStatusDescriptor;
    /// <summary>
    /// Each accessor table is built from the descriptor declared just above it, plus a list of
    /// property names. The protobuf runtime uses it for reflective get, set, clear and has
    /// operations on ConnectionStatus and its Builder. The generic arguments tie the table to the
    /// concrete message and builder types, so a table cannot be shared between two message types.
    /// </summary>
    internal static FieldAccessorTable<ConnectionStatus, ConnectionStatus.Builder> ConnectionStatusFieldTable;
    internal static MessageDescriptor DIDViolationUserDescriptor;
    internal static FieldAccessorTable<DIDViolationUser, DIDViolationUser.Builder> DIDViolationUserFieldTable;
    internal static MessageDescriptor WrongReceiverDetailDescriptor;
    internal static FieldAccessorTable<WrongReceiverDetail, WrongReceiverDetail.Builder> WrongReceiverDetailFieldTable;
    internal static MessageDescriptor InboxEntryDescriptor;
    internal static FieldAccessorTable<InboxEntry, InboxEntry.Builder> InboxEntryFieldTable;
    internal static MessageDescriptor ChatMessageParamDescriptor;
    internal static FieldAccessorTable<ChatMessageParam, ChatMessageParam.Builder> ChatMessageParamFieldTable;
    internal static MessageDescriptor ProcessedMessageEntryDescriptor;
    internal static FieldAccessorTable<ProcessedMessageEntry, ProcessedMessageEntry.Builder> ProcessedMessageEntryFieldTable;
    internal static MessageDescriptor ReserveMessageParamDescriptor;
    internal static FieldAccessorTable<ReserveMessageParam, ReserveMessageParam.Builder> ReserveMessageParamFieldTable;
    internal static MessageDescriptor ProcessedReserveMessageEntryDescriptor;
    internal static FieldAccessorTable<ProcessedReserveMessageEntry, ProcessedReserveMessageEntry.Builder> ProcessedReserveMessageEntryFieldTable;
    internal static MessageDescriptor MessageEntryDescriptor;
    internal static FieldAccessorTable<MessageEntry, MessageEntry.Builder> MessageEntryFieldTable;
    internal static MessageDescriptor WaterMarkEntryDescriptor;
    internal static FieldAccessorTable<WaterMarkEntry, WaterMarkEntry.Builder> WaterMarkEntryFieldTable;
    internal static MessageDescriptor ChatroomMemberStatusDescriptor;
    internal static FieldAccessorTable<ChatroomMemberStatus, ChatroomMemberStatus.Builder> ChatroomMemberStatusFieldTable;
    internal static MessageDescriptor EndChatEntryDescriptor;
    internal static FieldAccessorTable<EndChatEntry, EndChatEntry.Builder> EndChatEntryFieldTable;
    internal static MessageDescriptor GroupKeyEntryDescriptor;
    internal static FieldAccessorTable<GroupKeyEntry, GroupKeyEntry.Builder> GroupKeyEntryFieldTable;
    /// <summary>
    /// Result and ResultFail, further down, are separate types with separate descriptors. Their
    /// accessor tables pass the same first two name lookups, so they list the same leading property
    /// names in the same positions.
    /// </summary>
    internal static MessageDescriptor ResultDescriptor;
    internal static FieldAccessorTable<Result, Result.Builder> ResultFieldTable;
    internal static MessageDescriptor CallUserDescriptor;
    internal static FieldAccessorTable<CallUser, CallUser.Builder> CallUserFieldTable;
    internal static MessageDescriptor UserCpaasInfoDescriptor;
    internal static FieldAccessorTable<UserCpaasInfo, UserCpaasInfo.Builder> UserCpaasInfoFieldTable;
    internal static MessageDescriptor OpenChatParamDescriptor;
    internal static FieldAccessorTable<OpenChatParam, OpenChatParam.Builder> OpenChatParamFieldTable;
    internal static MessageDescriptor OpenChatEntryDescriptor;
    internal static FieldAccessorTable<OpenChatEntry, OpenChatEntry.Builder> OpenChatEntryFieldTable;
    internal static MessageDescriptor ChannelAuthRequestDescriptor;
    internal static FieldAccessorTable<ChannelAuthRequest, ChannelAuthRequest.Builder> ChannelAuthRequestFieldTable;
    internal static MessageDescriptor ChannelAuthReplyDescriptor;
    internal static FieldAccessorTable<ChannelAuthReply, ChannelAuthReply.Builder> ChannelAuthReplyFieldTable;
    internal static MessageDescriptor ClientEchoDescriptor;
    internal static FieldAccessorTable<ClientEcho, ClientEcho.Builder> ClientEchoFieldTable;
    internal static MessageDescriptor ClientEchoReplyDescriptor;
    internal static FieldAccessorTable<ClientEchoReply, ClientEchoReply.Builder> ClientEchoReplyFieldTable;
    internal static MessageDescriptor ServerEchoDescriptor;
    internal static FieldAccessorTable<ServerEcho, ServerEcho.Builder> ServerEchoFieldTable;
    internal static MessageDescriptor ServerEchoReplyDescriptor;
    internal static FieldAccessorTable<ServerEchoReply, ServerEchoReply.Builder> ServerEchoReplyFieldTable;
    internal static MessageDescriptor CurrentTimeRequestDescriptor;
    internal static FieldAccessorTable<CurrentTimeRequest, CurrentTimeRequest.Builder> CurrentTimeRequestFieldTable;
    internal static MessageDescriptor CurrentTimeReplyDescriptor;
    internal static FieldAccessorTable<CurrentTimeReply, CurrentTimeReply.Builder> CurrentTimeReplyFieldTable;
    internal static MessageDescriptor CreateChatroomRequestDescriptor;
    internal static FieldAccessorTable<CreateChatroomRequest, CreateChatroomRequest.Builder> CreateChatroomRequestFieldTable;
    internal static MessageDescriptor CreateChatroomReplyDescriptor;
    internal static FieldAccessorTable<CreateChatroomReply, CreateChatroomReply.Builder> CreateChatroomReplyFieldTable;
    internal static MessageDescriptor ChatRequestDescriptor;
    internal static FieldAccessorTable<ChatRequest, ChatRequest.Builder> ChatRequestFieldTable;
    internal static MessageDescriptor ChatReplyDescriptor;
    internal static FieldAccessorTable<ChatReply, ChatReply.Builder> ChatReplyFieldTable;
    internal static MessageDescriptor AllowChatRequestDescriptor;
    internal static FieldAccessorTable<AllowChatRequest, AllowChatRequest.Builder> AllowChatRequestFieldTable;
    internal static MessageDescriptor AllowChatReplyDescriptor;
    internal static FieldAccessorTable<AllowChatReply, AllowChatReply.Builder> AllowChatReplyFieldTable;
    internal static MessageDescriptor GetAllUnreadMessageRequestDescriptor;
    internal static FieldAccessorTable<GetAllUnreadMessageRequest, GetAllUnreadMessageRequest.Builder> GetAllUnreadMessageRequestFieldTable;
    internal static MessageDescriptor GetAllUnreadMessageReplyDescriptor;
    internal static FieldAccessorTable<GetAllUnreadMessageReply, GetAllUnreadMessageReply.Builder> GetAllUnreadMessageReplyFieldTable;
    internal static MessageDescriptor ForwardOnlineMessageDescriptor;
    internal static FieldAccessorTable<ForwardOnlineMessage, ForwardOnlineMessage.Builder> ForwardOnlineMessageFieldTable;
    internal static MessageDescriptor ForwardOnlineMessageReplyDescriptor;
    internal static FieldAccessorTable<ForwardOnlineMessageReply, ForwardOnlineMessageReply.Builder> ForwardOnlineMessageReplyFieldTable;
    internal static MessageDescriptor ForwardUnreadMessageDescriptor;
    internal static FieldAccessorTable<ForwardUnreadMessage, ForwardUnreadMessage.Builder> ForwardUnreadMessageFieldTable;
    internal static MessageDescriptor ForwardUnreadMessageReplyDescriptor;
    internal static FieldAccessorTable<ForwardUnreadMessageReply, ForwardUnreadMessageReply.Builder> ForwardUnreadMessageReplyFieldTable;
    internal static MessageDescriptor ReadMessageRequestDescriptor;
    internal static FieldAccessorTable<ReadMessageRequest, ReadMessageRequest.Builder> ReadMessageRequestFieldTable;
    internal static MessageDescriptor ReadMessageReplyDescriptor;
    internal static FieldAccessorTable<ReadMessageReply, ReadMessageReply.Builder> ReadMessageReplyFieldTable;
    internal static MessageDescriptor EndChatRequestDescriptor;
    internal static FieldAccessorTable<EndChatRequest, EndChatRequest.Builder> EndChatRequestFieldTable;
    internal static MessageDescriptor EndChatReplyDescriptor;
    internal static FieldAccessorTable<EndChatReply, EndChatReply.Builder> EndChatReplyFieldTable;
    internal static MessageDescriptor InviteRequestDescriptor;
    internal static FieldAccessorTable<InviteRequest, InviteRequest.Builder> InviteRequestFieldTable;
    internal static MessageDescriptor InviteReplyDescriptor;
    internal static FieldAccessorTable<InviteReply, InviteReply.Builder> InviteReplyFieldTable;
    internal static MessageDescriptor RemoveMemberRequestDescriptor;
    internal static FieldAccessorTable<RemoveMemberRequest, RemoveMemberRequest.Builder> RemoveMemberRequestFieldTable;
    internal static MessageDescriptor RemoveMemberReplyDescriptor;
    internal static FieldAccessorTable<RemoveMemberReply, RemoveMemberReply.Builder> RemoveMemberReplyFieldTable;
    internal static MessageDescriptor ChangeOwnerRequestDescriptor;
    internal static FieldAccessorTable<ChangeOwnerRequest, ChangeOwnerRequest.Builder> ChangeOwnerRequestFieldTable;
    internal static MessageDescriptor ChangeOwnerReplyDescriptor;
    internal static FieldAccessorTable<ChangeOwnerReply, ChangeOwnerReply.Builder> ChangeOwnerReplyFieldTable;
    internal static MessageDescriptor ChangeChatroomMetaRequestDescriptor;
    internal static FieldAccessorTable<ChangeChatroomMetaRequest, ChangeChatroomMetaRequest.Builder> ChangeChatroomMetaRequestFieldTable;
    internal static MessageDescriptor ChangeChatroomMetaReplyDescriptor;
    internal static FieldAccessorTable<ChangeChatroomMetaReply, ChangeChatroomMetaReply.Builder> ChangeChatroomMetaReplyFieldTable;
    internal static MessageDescriptor SubscribeTypingStatusDescriptor;
    internal static FieldAccessorTable<SubscribeTypingStatus, SubscribeTypingStatus.Builder> SubscribeTypingStatusFieldTable;
    internal static MessageDescriptor SubscribeTypingStatusReplyDescriptor;
    internal static FieldAccessorTable<SubscribeTypingStatusReply, SubscribeTypingStatusReply.Builder> SubscribeTypingStatusReplyFieldTable;
    internal static MessageDescriptor UnsubscribeTypingStatusDescriptor;
    internal static FieldAccessorTable<UnsubscribeTypingStatus, UnsubscribeTypingStatus.Builder> UnsubscribeTypingStatusFieldTable;
    internal static MessageDescriptor UnsubscribeTypingStatusReplyDescriptor;
    internal static FieldAccessorTable<UnsubscribeTypingStatusReply, UnsubscribeTypingStatusReply.Builder> UnsubscribeTypingStatusReplyFieldTable;
    internal static MessageDescriptor IsTypingDescriptor;
    internal static FieldAccessorTable<IsTyping, IsTyping.Builder> IsTypingFieldTable;
    internal static MessageDescriptor TypingUpdatedDescriptor;
    internal static FieldAccessorTable<TypingUpdated, TypingUpdated.Builder> TypingUpdatedFieldTable;
    internal static MessageDescriptor RecallMessageRequestDescriptor;
    internal static FieldAccessorTable<RecallMessageRequest, RecallMessageRequest.Builder> RecallMessageRequestFieldTable;
    internal static MessageDescriptor RecallMessageReplyDescriptor;
    internal static FieldAccessorTable<RecallMessageReply, RecallMessageReply.Builder> RecallMessageReplyFieldTable;
    internal static MessageDescriptor DestroyChatroomRequestDescriptor;
    internal static FieldAccessorTable<DestroyChatroomRequest, DestroyChatroomRequest.Builder> DestroyChatroomRequestFieldTable;
    internal static MessageDescriptor DestroyChatroomReplyDescriptor;
    internal static FieldAccessorTable<DestroyChatroomReply, DestroyChatroomReply.Builder> DestroyChatroomReplyFieldTable;
    internal static MessageDescriptor AcceptInvitationDescriptor;
    internal static FieldAccessorTable<AcceptInvitation, AcceptInvitation.Builder> AcceptInvitationFieldTable;
    internal static MessageDescriptor AcceptInvitationReplyDescriptor;
    internal static FieldAccessorTable<AcceptInvitationReply, AcceptInvitationReply.Builder> AcceptInvitationReplyFieldTable;
    internal static MessageDescriptor RefreshGroupKeyRequestDescriptor;
    internal static FieldAccessorTable<RefreshGroupKeyRequest, RefreshGroupKeyRequest.Builder> RefreshGroupKeyRequestFieldTable;
    internal static MessageDescriptor RefreshGroupKeyReplyDescriptor;
    internal static FieldAccessorTable<RefreshGroupKeyReply, RefreshGroupKeyReply.Builder> RefreshGroupKeyReplyFieldTable;
    internal static MessageDescriptor UnsealMessageRequestDescriptor;
    internal static FieldAccessorTable<UnsealMessageRequest, UnsealMessageRequest.Builder> UnsealMessageRequestFieldTable;
    internal static MessageDescriptor UnsealMessageReplyDescriptor;
    internal static FieldAccessorTable<UnsealMessageReply, UnsealMessageReply.Builder> UnsealMessageReplyFieldTable;
    internal static MessageDescriptor GetAllReadAckRequestDescriptor;
    internal static FieldAccessorTable<GetAllReadAckRequest, GetAllReadAckRequest.Builder> GetAllReadAckRequestFieldTable;
    internal static MessageDescriptor GetAllReadAckReplyDescriptor;
    internal static FieldAccessorTable<GetAllReadAckReply, GetAllReadAckReply.Builder> GetAllReadAckReplyFieldTable;
    internal static MessageDescriptor UpdateUnreadBadgeCountRequestDescriptor;
    internal static FieldAccessorTable<UpdateUnreadBadgeCountRequest, UpdateUnreadBadgeCountRequest.Builder> UpdateUnreadBadgeCountRequestFieldTable;
    internal static MessageDescriptor UpdateUnreadBadgeCountReplyDescriptor;
    internal static FieldAccessorTable<UpdateUnreadBadgeCountReply, UpdateUnreadBadgeCountReply.Builder> UpdateUnreadBadgeCountReplyFieldTable;
    internal static MessageDescriptor AdminRequestDescriptor;
    internal static FieldAccessorTable<AdminRequest, AdminRequest.Builder> AdminRequestFieldTable;
    internal static MessageDescriptor EndVchatDescriptor;
    internal static FieldAccessorTable<EndVchat, EndVchat.Builder> EndVchatFieldTable;
    internal static MessageDescriptor CancelReservedVchatDescriptor;
    internal static FieldAccessorTable<CancelReservedVchat, CancelReservedVchat.Builder> CancelReservedVchatFieldTable;
    internal static MessageDescriptor UpdateSlackLinkRequestDescriptor;
    internal static FieldAccessorTable<UpdateSlackLinkRequest, UpdateSlackLinkRequest.Builder> UpdateSlackLinkRequestFieldTable;
    internal static MessageDescriptor UpdateSlackLinkReplyDescriptor;
    internal static FieldAccessorTable<UpdateSlackLinkReply, UpdateSlackLinkReply.Builder> UpdateSlackLinkReplyFieldTable;
    internal static MessageDescriptor ImportantMessageRequestDescriptor;
    internal static FieldAccessorTable<ImportantMessageRequest, ImportantMessageRequest.Builder> ImportantMessageRequestFieldTable;
    internal static MessageDescriptor ImportantMessageReplyDescriptor;
    internal static FieldAccessorTable<ImportantMessageReply, ImportantMessageReply.Builder> ImportantMessageReplyFieldTable;
    internal static MessageDescriptor ReserveChatRequestDescriptor;
    internal static FieldAccessorTable<ReserveChatRequest, ReserveChatRequest.Builder> ReserveChatRequestFieldTable;
    internal static MessageDescriptor ReserveChatReplyDescriptor;
    internal static FieldAccessorTable<ReserveChatReply, ReserveChatReply.Builder> ReserveChatReplyFieldTable;
    internal static MessageDescriptor WelcomeRequestDescriptor;
    internal static FieldAccessorTable<WelcomeRequest, WelcomeRequest.Builder> WelcomeRequestFieldTable;
    internal static MessageDescriptor WelcomeReplyDescriptor;
    internal static FieldAccessorTable<WelcomeReply, WelcomeReply.Builder> WelcomeReplyFieldTable;
    internal static MessageDescriptor UpdateMessageRequestDescriptor;
    internal static FieldAccessorTable<UpdateMessageRequest, UpdateMessageRequest.Builder> UpdateMessageRequestFieldTable;
    internal static MessageDescriptor UpdateMessageReplyDescriptor;
    internal static FieldAccessorTable<UpdateMessageReply, UpdateMessageReply.Builder> UpdateMessageReplyFieldTable;
    internal static MessageDescriptor JoinRequestDescriptor;
    internal static FieldAccessorTable<JoinRequest, JoinRequest.Builder> JoinRequestFieldTable;
    internal static MessageDescriptor JoinReplyDescriptor;
    internal static FieldAccessorTable<JoinReply, JoinReply.Builder> JoinReplyFieldTable;
    internal static MessageDescriptor AllowJoinRequestDescriptor;
    internal static FieldAccessorTable<AllowJoinRequest, AllowJoinRequest.Builder> AllowJoinRequestFieldTable;
    internal static MessageDescriptor AllowJoinReplyDescriptor;
    internal static FieldAccessorTable<AllowJoinReply, AllowJoinReply.Builder> AllowJoinReplyFieldTable;
    internal static MessageDescriptor AlternativePushRequestDescriptor;
    internal static FieldAccessorTable<AlternativePushRequest, AlternativePushRequest.Builder> AlternativePushRequestFieldTable;
    internal static MessageDescriptor AlternativePushReplyDescriptor;
    internal static FieldAccessorTable<AlternativePushReply, AlternativePushReply.Builder> AlternativePushReplyFieldTable;
    internal static MessageDescriptor BotMessageDescriptor;
    internal static FieldAccessorTable<BotMessage, BotMessage.Builder> BotMessageFieldTable;
    internal static MessageDescriptor RemoveActorDescriptor;
    internal static FieldAccessorTable<RemoveActor, RemoveActor.Builder> RemoveActorFieldTable;
    internal static MessageDescriptor NotificationRequestDescriptor;
    internal static FieldAccessorTable<NotificationRequest, NotificationRequest.Builder> NotificationRequestFieldTable;
    internal static MessageDescriptor NotificationReplyDescriptor;
    internal static FieldAccessorTable<NotificationReply, NotificationReply.Builder> NotificationReplyFieldTable;
    internal static MessageDescriptor OpenGatewayRequestDescriptor;
    internal static FieldAccessorTable<OpenGatewayRequest, OpenGatewayRequest.Builder> OpenGatewayRequestFieldTable;
    internal static MessageDescriptor OpenGatewayReplyDescriptor;
    internal static FieldAccessorTable<OpenGatewayReply, OpenGatewayReply.Builder> OpenGatewayReplyFieldTable;
    internal static MessageDescriptor CloseGatewayRequestDescriptor;
    internal static FieldAccessorTable<CloseGatewayRequest, CloseGatewayRequest.Builder> CloseGatewayRequestFieldTable;
    internal static MessageDescriptor CloseGatewayReplyDescriptor;
    internal static FieldAccessorTable<CloseGatewayReply, CloseGatewayReply.Builder> CloseGatewayReplyFieldTable;
    internal static MessageDescriptor ConnectionResetDescriptor;
    internal static FieldAccessorTable<ConnectionReset, ConnectionReset.Builder> ConnectionResetFieldTable;
    internal static MessageDescriptor ChangeActiveConnectionRequestDescriptor;
    internal static FieldAccessorTable<ChangeActiveConnectionRequest, ChangeActiveConnectionRequest.Builder> ChangeActiveConnectionRequestFieldTable;
    internal static MessageDescriptor ChangeActiveConnectionReplyDescriptor;
    internal static FieldAccessorTable<ChangeActiveConnectionReply, ChangeActiveConnectionReply.Builder> ChangeActiveConnectionReplyFieldTable;
    internal static MessageDescriptor SaveCallLogRequestDescriptor;
    internal static FieldAccessorTable<SaveCallLogRequest, SaveCallLogRequest.Builder> SaveCallLogRequestFieldTable;
    internal static MessageDescriptor SaveCallLogReplyDescriptor;
    internal static FieldAccessorTable<SaveCallLogReply, SaveCallLogReply.Builder> SaveCallLogReplyFieldTable;
    internal static MessageDescriptor GetAllConnectionStatusRequestDescriptor;
    internal static FieldAccessorTable<GetAllConnectionStatusRequest, GetAllConnectionStatusRequest.Builder> GetAllConnectionStatusRequestFieldTable;
    internal static MessageDescriptor GetAllConnectionStatusReplyDescriptor;
    internal static FieldAccessorTable<GetAllConnectionStatusReply, GetAllConnectionStatusReply.Builder> GetAllConnectionStatusReplyFieldTable;
    internal static MessageDescriptor ShutdownConnectionRequestDescriptor;
    internal static FieldAccessorTable<ShutdownConnectionRequest, ShutdownConnectionRequest.Builder> ShutdownConnectionRequestFieldTable;
    internal static MessageDescriptor ShutdownConnectionReplyDescriptor;
    internal static FieldAccessorTable<ShutdownConnectionReply, ShutdownConnectionReply.Builder> ShutdownConnectionReplyFieldTable;
    /// <summary>
    /// ResultFail sits at index 106, after the connection-management messages, even though it is
    /// declared near the end of this list. Its position here follows the order of the fields, not
    /// the order inside the descriptor data.
    /// </summary>
    internal static MessageDescriptor ResultFailDescriptor;
    internal static FieldAccessorTable<ResultFail, ResultFail.Builder> ResultFailFieldTable;
    internal static MessageDescriptor MessageReadCountRequestDescriptor;
    internal static FieldAccessorTable<MessageReadCountRequest, MessageReadCountRequest.Builder> MessageReadCountRequestFieldTable;
    internal static MessageDescriptor MessageReadCountReplyDescriptor;
    internal static FieldAccessorTable<MessageReadCountReply, MessageReadCountReply.Builder> MessageReadCountReplyFieldTable;
    internal static MessageDescriptor RealtimeNotiRequestDescriptor;
    internal static FieldAccessorTable<RealtimeNotiRequest, RealtimeNotiRequest.Builder> RealtimeNotiRequestFieldTable;
    internal static MessageDescriptor RealtimeNotiReplyDescriptor;
    internal static FieldAccessorTable<RealtimeNotiReply, RealtimeNotiReply.Builder> RealtimeNotiReplyFieldTable;
    internal static MessageDescriptor NotibotChatRequestDescriptor;
    internal static FieldAccessorTable<NotibotChatRequest, NotibotChatRequest.Builder> NotibotChatRequestFieldTable;
    internal static MessageDescriptor NotibotChatReplyDescriptor;
    internal static FieldAccessorTable<NotibotChatReply, NotibotChatReply.Builder> NotibotChatReplyFieldTable;
    internal static MessageDescriptor UpdateVchatRequestDescriptor;
    internal static FieldAccessorTable<UpdateVchatRequest, UpdateVchatRequest.Builder> UpdateVchatRequestFieldTable;
    internal static MessageDescriptor UpdateVchatReplyDescriptor;
    internal static FieldAccessorTable<UpdateVchatReply, UpdateVchatReply.Builder> UpdateVchatReplyFieldTable;
    #endregion

    #region Descriptor
    /// <summary>
    /// Backing store for the built FileDescriptor. It is written once, by AssignDescriptors, during
    /// type initialization, and nothing else in the class assigns it.
    /// </summary>
    private static FileDescriptor descriptor;

    /// <summary>
    /// Read-only access to the file descriptor. Any access first triggers the static constructor,
    /// so callers never see the unassigned field. If the type initializer threw, every later access
    /// to any member of this class throws TypeInitializationException rather than returning null.
    /// </summary>
    public static FileDescriptor Descriptor {
      get { return descriptor; }
    }

    /// <summary>
    /// The CLR runs this once per application domain, under its own lock, before the first access
    /// to any static member. Concurrent first callers therefore block until the whole descriptor
    /// set and every accessor table exist. Any exception here, such as invalid Base64 or a
    /// dependency mismatch, makes the class unusable for the life of the domain.
    /// </summary>
    static MsgFrontend() {
      // The string returned for this argument must be valid Base64; otherwise
      // Convert.FromBase64String throws FormatException, and type initialization fails. The
      // decoded bytes are the serialized description of every message type and field this class
      // later indexes into. They must list the C# options file as an import to agree with the
      // dependency array passed below.
      byte[] descriptorData = System.Convert.FromBase64String(StringResources.ReadPrefixedString(83587));
      // The library invokes this delegate during the build, with the finished root descriptor.
      // That is how AssignDescriptors receives the FileDescriptor it stores and indexes.
      FileDescriptor.InternalDescriptorAssigner assigner = AssignDescriptors;
      // The library parses the bytes, resolves imported types against the supplied dependency
      // array, cross-links the result and then calls the assigner. The dependency array has one
      // element, the C# options descriptor, so that file must already be buildable. If the
      // assigner returns a registry, the library uses it to parse the bytes again so that option
      // extensions, such as the C# options, are read as typed values and not as unknown fields.
      FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new FileDescriptor[] { Google.ProtocolBuffers.DescriptorProtos.CSharpOptions.Descriptor },
          assigner);
    }

    /// <summary>
    /// Runs inside the library's build call, before the static constructor returns. It fills every
    /// static descriptor and accessor-table field, then returns an extension registry for the
    /// library's second parse. Control comes back here exactly once, because the static constructor
    /// itself runs once.
    /// </summary>
    private static ExtensionRegistry AssignDescriptors(FileDescriptor root) {
      // The assignment must come first: every following line goes through the Descriptor property,
      // which reads this field. If the order were swapped, the first MessageTypes access would
      // dereference null and abort type initialization.
      descriptor = root;

      // MessageTypes lists the file's top-level messages in declaration order, so index 0 is the
      // first message declared in the descriptor data. The indexes below run from 0 to 114 without
      // gaps. If a message is inserted or removed in the data, every later index here has to shift
      // with it.
      ConnectionStatusDescriptor = Descriptor.MessageTypes[0];
      // The name array is matched by position to the descriptor's fields: name 0 goes with field
      // 0, and so on. Here three lookups give three property names, so the accessor for field 2 is
      // built from the third name. Too few names causes an index failure while the table is built.
      // A name that does not fit a property on the message or builder cannot produce a working
      // accessor.
      ConnectionStatusFieldTable = new FieldAccessorTable<ConnectionStatus, ConnectionStatus.Builder>(ConnectionStatusDescriptor,
          new string[] { StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(79652), StringResources.ReadPrefixedString(79671) });

      // DIDViolationUser, at index 1, gets a two-name table. Its order has to follow the field
      // order in the descriptor data, not the order the properties appear in its class.
      DIDViolationUserDescriptor = Descriptor.MessageTypes[1];
      DIDViolationUserFieldTable = new FieldAccessorTable<DIDViolationUser, DIDViolationUser.Builder>(DIDViolationUserDescriptor,
          new string[] { StringResources.ReadPrefixedString(79714), StringResources.ReadPrefixedString(79725) });

      // Twelve names for WrongReceiverDetail means its descriptor is expected to carry twelve
      // fields. One lookup, 45552, comes from a different numeric range than its neighbours. That
      // does not matter to the table: only the position of the resulting name in the array counts.
      WrongReceiverDetailDescriptor = Descriptor.MessageTypes[2];
      WrongReceiverDetailFieldTable = new FieldAccessorTable<WrongReceiverDetail, WrongReceiverDetail.Builder>(WrongReceiverDetailDescriptor,
          new string[] { StringResources.ReadPrefixedString(79736), StringResources.ReadPrefixedString(79769), StringResources.ReadPrefixedString(79810), StringResources.ReadPrefixedString(79845),
              StringResources.ReadPrefixedString(79862), StringResources.ReadPrefixedString(79885), StringResources.ReadPrefixedString(79918), StringResources.ReadPrefixedString(79959),
              StringResources.ReadPrefixedString(45552), StringResources.ReadPrefixedString(79984), StringResources.ReadPrefixedString(80021), StringResources.ReadPrefixedString(80060) });

      // InboxEntry has the widest table among the first entries: eighteen names, laid out four per
      // row plus a final two. The lookup arguments 80095 and 80106 open this list and also open
      // the ChatMessageParam, ReserveMessageParam and other tables below. Those types therefore
      // expect properties with the same names at their first positions.
      InboxEntryDescriptor = Descriptor.MessageTypes[3];
      InboxEntryFieldTable = new FieldAccessorTable<InboxEntry, InboxEntry.Builder>(InboxEntryDescriptor,
          new string[] { StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(80106), StringResources.ReadPrefixedString(53132), StringResources.ReadPrefixedString(80121),
              StringResources.ReadPrefixedString(36409), StringResources.ReadPrefixedString(80138), StringResources.ReadPrefixedString(80153), StringResources.ReadPrefixedString(52683),
              StringResources.ReadPrefixedString(52662), StringResources.ReadPrefixedString(36392), StringResources.ReadPrefixedString(80166), StringResources.ReadPrefixedString(53107),
              StringResources.ReadPrefixedString(80205), StringResources.ReadPrefixedString(80222), StringResources.ReadPrefixedString(80249), StringResources.ReadPrefixedString(80278),
              StringResources.ReadPrefixedString(80311), StringResources.ReadPrefixedString(80334) });

      // ChatMessageParam takes ten of InboxEntry's lookup arguments, but in a different order. For
      // example, 80138 is third here and sixth in InboxEntry. Since matching is by position, each
      // table has to follow its own message's field order even when names are shared.
      ChatMessageParamDescriptor = Descriptor.MessageTypes[4];
      ChatMessageParamFieldTable = new FieldAccessorTable<ChatMessageParam, ChatMessageParam.Builder>(ChatMessageParamDescriptor,
          new string[] { StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(80106), StringResources.ReadPrefixedString(80138), StringResources.ReadPrefixedString(80153),
              StringResources.ReadPrefixedString(53107), StringResources.ReadPrefixedString(36409), StringResources.ReadPrefixedString(52683), StringResources.ReadPrefixedString(80222),
              StringResources.ReadPrefixedString(80278), StringResources.ReadPrefixedString(80334) });

      // ProcessedMessageEntry lists five names, each drawn from arguments already used by
      // InboxEntry: 80095, 36409, 80205, 52683 and 80311. They are kept in this message's own
      // field order.
      ProcessedMessageEntryDescriptor = Descriptor.MessageTypes[5];
      ProcessedMessageEntryFieldTable = new FieldAccessorTable<ProcessedMessageEntry, ProcessedMessageEntry.Builder>(ProcessedMessageEntryDescriptor,
          new string[] { StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(36409), StringResources.ReadPrefixedString(80205), StringResources.ReadPrefixedString(52683),
              StringResources.ReadPrefixedString(80311) });

      // ReserveMessageParam repeats ChatMessageParam's leading arguments but swaps the order of
      // 80222 and 80153. The positions must follow this descriptor's field order, so the two lists
      // cannot be reused for each other.
      ReserveMessageParamDescriptor = Descriptor.MessageTypes[6];
      ReserveMessageParamFieldTable = new FieldAccessorTable<ReserveMessageParam, ReserveMessageParam.Builder>(ReserveMessageParamDescriptor,
          new string[] { StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(80106), StringResources.ReadPrefixedString(80138), StringResources.ReadPrefixedString(80222),
              StringResources.ReadPrefixedString(80153), StringResources.ReadPrefixedString(53107) });

      // Two names: the same two lookups that lead ProcessedMessageEntry, for a message at index 7.
      ProcessedReserveMessageEntryDescriptor = Descriptor.MessageTypes[7];
      ProcessedReserveMessageEntryFieldTable = new FieldAccessorTable<ProcessedReserveMessageEntry, ProcessedReserveMessageEntry.Builder>(ProcessedReserveMessageEntryDescriptor,
          new string[] { StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(36409) });

      // MessageEntry shares its first two lookups with ProcessedReserveMessageEntry and adds a
      // third, 80359, which no other table here uses.
      MessageEntryDescriptor = Descriptor.MessageTypes[8];
      MessageEntryFieldTable = new FieldAccessorTable<MessageEntry, MessageEntry.Builder>(MessageEntryDescriptor,
          new string[] { StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(36409), StringResources.ReadPrefixedString(80359) });

      // WaterMarkEntry puts 80378 first and 80095 second. In many request and reply tables below,
      // 80378 is also the first lookup, so position 0 of those tables resolves through the same
      // argument.
      WaterMarkEntryDescriptor = Descriptor.MessageTypes[9];
      WaterMarkEntryFieldTable = new FieldAccessorTable<WaterMarkEntry, WaterMarkEntry.Builder>(WaterMarkEntryDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(80391), StringResources.ReadPrefixedString(52662) });

      // ChatroomMemberStatus has three names. The third comes from a low-numbered lookup, 4995.
      // Like every other name, it is resolved by the time this table is constructed, because all
      // arguments are evaluated before the constructor is called.
      ChatroomMemberStatusDescriptor = Descriptor.MessageTypes[10];
      ChatroomMemberStatusFieldTable = new FieldAccessorTable<ChatroomMemberStatus, ChatroomMemberStatus.Builder>(ChatroomMemberStatusDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(80410), StringResources.ReadPrefixedString(4995) });

      // EndChatEntry starts with 52662, the lookup that many chatroom-related requests further
      // down use at position 3.
      EndChatEntryDescriptor = Descriptor.MessageTypes[11];
      EndChatEntryFieldTable = new FieldAccessorTable<EndChatEntry, EndChatEntry.Builder>(EndChatEntryDescriptor,
          new string[] { StringResources.ReadPrefixedString(52662), StringResources.ReadPrefixedString(80429), StringResources.ReadPrefixedString(80456) });

      // GroupKeyEntry uses 79635 first. That lookup is the second name in most request and reply
      // tables below.
      GroupKeyEntryDescriptor = Descriptor.MessageTypes[12];
      GroupKeyEntryFieldTable = new FieldAccessorTable<GroupKeyEntry, GroupKeyEntry.Builder>(GroupKeyEntryDescriptor,
          new string[] { StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80485) });

      // The Result table has five names. Its first two lookups are reused, in the same positions,
      // by ResultFail at index 106. Its last one, 80572, is the lookup shared by nearly every
      // request and reply table in this method.
      ResultDescriptor = Descriptor.MessageTypes[13];
      ResultFieldTable = new FieldAccessorTable<Result, Result.Builder>(ResultDescriptor,
          new string[] { StringResources.ReadPrefixedString(80502), StringResources.ReadPrefixedString(80511), StringResources.ReadPrefixedString(80518), StringResources.ReadPrefixedString(80557),
              StringResources.ReadPrefixedString(80572) });

      // CallUser and UserCpaasInfo, the next two entries, both start with lookup 80591.
      // UpdateVchatRequest later places that same lookup at its seventh position.
      CallUserDescriptor = Descriptor.MessageTypes[14];
      CallUserFieldTable = new FieldAccessorTable<CallUser, CallUser.Builder>(CallUserDescriptor,
          new string[] { StringResources.ReadPrefixedString(80591), StringResources.ReadPrefixedString(6951), StringResources.ReadPrefixedString(80606) });

      UserCpaasInfoDescriptor = Descriptor.MessageTypes[15];
      UserCpaasInfoFieldTable = new FieldAccessorTable<UserCpaasInfo, UserCpaasInfo.Builder>(UserCpaasInfoDescriptor,
          new string[] { StringResources.ReadPrefixedString(80591), StringResources.ReadPrefixedString(80625) });

      // OpenChatParam is the smallest non-echo table: a single name for a single field.
      OpenChatParamDescriptor = Descriptor.MessageTypes[16];
      OpenChatParamFieldTable = new FieldAccessorTable<OpenChatParam, OpenChatParam.Builder>(OpenChatParamDescriptor,
          new string[] { StringResources.ReadPrefixedString(36972) });

      OpenChatEntryDescriptor = Descriptor.MessageTypes[17];
      OpenChatEntryFieldTable = new FieldAccessorTable<OpenChatEntry, OpenChatEntry.Builder>(OpenChatEntryDescriptor,
          new string[] { StringResources.ReadPrefixedString(80654), StringResources.ReadPrefixedString(63800) });

      // ChannelAuthRequest lists seven names starting with 80572, 80378 and 79635. That is a
      // different order from the common prefix used by most requests below. Its reply, at index
      // 19, has just 80572 and 80735.
      ChannelAuthRequestDescriptor = Descriptor.MessageTypes[18];
      ChannelAuthRequestFieldTable = new FieldAccessorTable<ChannelAuthRequest, ChannelAuthRequest.Builder>(ChannelAuthRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80667),
              StringResources.ReadPrefixedString(80676), StringResources.ReadPrefixedString(80687), StringResources.ReadPrefixedString(80710) });

      ChannelAuthReplyDescriptor = Descriptor.MessageTypes[19];
      ChannelAuthReplyFieldTable = new FieldAccessorTable<ChannelAuthReply, ChannelAuthReply.Builder>(ChannelAuthReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80735) });

      // ClientEcho, ClientEchoReply, ServerEcho and ServerEchoReply, at indexes 20 to 23, each
      // build a one-name table from the same lookup, 80572. The types stay distinct because each
      // table is bound to its own descriptor and generic message type.
      ClientEchoDescriptor = Descriptor.MessageTypes[20];
      ClientEchoFieldTable = new FieldAccessorTable<ClientEcho, ClientEcho.Builder>(ClientEchoDescriptor,
          new string[] { StringResources.ReadPrefixedString(80572) });

      ClientEchoReplyDescriptor = Descriptor.MessageTypes[21];
      ClientEchoReplyFieldTable = new FieldAccessorTable<ClientEchoReply, ClientEchoReply.Builder>(ClientEchoReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80572) });

      ServerEchoDescriptor = Descriptor.MessageTypes[22];
      ServerEchoFieldTable = new FieldAccessorTable<ServerEcho, ServerEcho.Builder>(ServerEchoDescriptor,
          new string[] { StringResources.ReadPrefixedString(80572) });

      ServerEchoReplyDescriptor = Descriptor.MessageTypes[23];
      ServerEchoReplyFieldTable = new FieldAccessorTable<ServerEchoReply, ServerEchoReply.Builder>(ServerEchoReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80572) });

      // From here on, most requests and replies open with the same three lookups in the same
      // order: 80378, 79635, 80572. So those properties must sit at field positions 0, 1 and 2 in
      // each such message. CurrentTimeRequest has only these three. Its reply adds 80735 and
      // 80748, five names in all.
      CurrentTimeRequestDescriptor = Descriptor.MessageTypes[24];
      CurrentTimeRequestFieldTable = new FieldAccessorTable<CurrentTimeRequest, CurrentTimeRequest.Builder>(CurrentTimeRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572) });

      CurrentTimeReplyDescriptor = Descriptor.MessageTypes[25];
      CurrentTimeReplyFieldTable = new FieldAccessorTable<CurrentTimeReply, CurrentTimeReply.Builder>(CurrentTimeReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80735),
              StringResources.ReadPrefixedString(80748) });

      // CreateChatroomRequest has eighteen names: four rows of four plus two. After the shared
      // three-name prefix, 36392 and several later arguments also appear in NotibotChatRequest at
      // index 111. There they take the same positions up to 80866, then diverge.
      CreateChatroomRequestDescriptor = Descriptor.MessageTypes[26];
      CreateChatroomRequestFieldTable = new FieldAccessorTable<CreateChatroomRequest, CreateChatroomRequest.Builder>(CreateChatroomRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(36392),
              StringResources.ReadPrefixedString(80783), StringResources.ReadPrefixedString(80802), StringResources.ReadPrefixedString(80829), StringResources.ReadPrefixedString(80166),
              StringResources.ReadPrefixedString(80866), StringResources.ReadPrefixedString(80887), StringResources.ReadPrefixedString(80916), StringResources.ReadPrefixedString(80947),
              StringResources.ReadPrefixedString(80966), StringResources.ReadPrefixedString(80999), StringResources.ReadPrefixedString(81024), StringResources.ReadPrefixedString(81047),
              StringResources.ReadPrefixedString(81070), StringResources.ReadPrefixedString(81105) });

      // CreateChatroomReply follows the common prefix with 52662 and then 80735. Most replies
      // below use 80735 right after their prefix, or right after 52662 when present.
      CreateChatroomReplyDescriptor = Descriptor.MessageTypes[27];
      CreateChatroomReplyFieldTable = new FieldAccessorTable<CreateChatroomReply, CreateChatroomReply.Builder>(CreateChatroomReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(81132), StringResources.ReadPrefixedString(81165), StringResources.ReadPrefixedString(80153),
              StringResources.ReadPrefixedString(81188) });

      // ChatRequest lists nine names. Its fifth to eighth lookups, 81215, 81250, 81281 and 81316,
      // reappear as a run in UpdateMessageRequest. In ReserveChatRequest only the last three
      // appear, preceded by two different lookups.
      ChatRequestDescriptor = Descriptor.MessageTypes[28];
      ChatRequestFieldTable = new FieldAccessorTable<ChatRequest, ChatRequest.Builder>(ChatRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(81215), StringResources.ReadPrefixedString(81250), StringResources.ReadPrefixedString(81281), StringResources.ReadPrefixedString(81316),
              StringResources.ReadPrefixedString(81335) });

      // ChatReply ends with 81335, the same final lookup as ChatRequest. 81356, before it, is
      // reused by UpdateMessageReply, RealtimeNotiReply and NotibotChatReply.
      ChatReplyDescriptor = Descriptor.MessageTypes[29];
      ChatReplyFieldTable = new FieldAccessorTable<ChatReply, ChatReply.Builder>(ChatReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(81356), StringResources.ReadPrefixedString(81335) });

      // AllowChatRequest carries twelve names. Its last one, 81630, is also the thirteenth name of
      // AllowChatReply, so both tables expect a property with that name, each in its own message's
      // field position.
      AllowChatRequestDescriptor = Descriptor.MessageTypes[30];
      AllowChatRequestFieldTable = new FieldAccessorTable<AllowChatRequest, AllowChatRequest.Builder>(AllowChatRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(81403), StringResources.ReadPrefixedString(81426), StringResources.ReadPrefixedString(81443), StringResources.ReadPrefixedString(81502),
              StringResources.ReadPrefixedString(81525), StringResources.ReadPrefixedString(81566), StringResources.ReadPrefixedString(81599), StringResources.ReadPrefixedString(81630) });

      // AllowChatReply is one of the widest tables here: five rows of four, twenty names. Its last
      // row reuses the lookups from CreateChatroomRequest's later fields, 80947 through 81047, and
      // ends with its own 81817. A twenty-first field added to the descriptor data would need a
      // twenty-first name here.
      AllowChatReplyDescriptor = Descriptor.MessageTypes[31];
      AllowChatReplyFieldTable = new FieldAccessorTable<AllowChatReply, AllowChatReply.Builder>(AllowChatReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(81525), StringResources.ReadPrefixedString(81165), StringResources.ReadPrefixedString(81679),
              StringResources.ReadPrefixedString(81730), StringResources.ReadPrefixedString(36491), StringResources.ReadPrefixedString(81759), StringResources.ReadPrefixedString(81780),
              StringResources.ReadPrefixedString(81630), StringResources.ReadPrefixedString(80153), StringResources.ReadPrefixedString(80947), StringResources.ReadPrefixedString(80966),
              StringResources.ReadPrefixedString(80999), StringResources.ReadPrefixedString(81024), StringResources.ReadPrefixedString(81047), StringResources.ReadPrefixedString(81817) });

      // GetAllUnreadMessageRequest has the three-name prefix plus one more. Its reply has the
      // prefix plus 80735. This four-name request and four-name reply pattern repeats for several
      // message pairs below.
      GetAllUnreadMessageRequestDescriptor = Descriptor.MessageTypes[32];
      GetAllUnreadMessageRequestFieldTable = new FieldAccessorTable<GetAllUnreadMessageRequest, GetAllUnreadMessageRequest.Builder>(GetAllUnreadMessageRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(81426) });

      GetAllUnreadMessageReplyDescriptor = Descriptor.MessageTypes[33];
      GetAllUnreadMessageReplyFieldTable = new FieldAccessorTable<GetAllUnreadMessageReply, GetAllUnreadMessageReply.Builder>(GetAllUnreadMessageReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80735) });

      // ForwardOnlineMessage uses ten names, including 81871. ForwardUnreadMessage, two entries
      // later, also uses 81871, but as its last name rather than its seventh.
      ForwardOnlineMessageDescriptor = Descriptor.MessageTypes[34];
      ForwardOnlineMessageFieldTable = new FieldAccessorTable<ForwardOnlineMessage, ForwardOnlineMessage.Builder>(ForwardOnlineMessageDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(36392), StringResources.ReadPrefixedString(81850), StringResources.ReadPrefixedString(81871), StringResources.ReadPrefixedString(81902),
              StringResources.ReadPrefixedString(80166), StringResources.ReadPrefixedString(81935) });

      ForwardOnlineMessageReplyDescriptor = Descriptor.MessageTypes[35];
      ForwardOnlineMessageReplyFieldTable = new FieldAccessorTable<ForwardOnlineMessageReply, ForwardOnlineMessageReply.Builder>(ForwardOnlineMessageReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(81954), StringResources.ReadPrefixedString(81975) });

      ForwardUnreadMessageDescriptor = Descriptor.MessageTypes[36];
      ForwardUnreadMessageFieldTable = new FieldAccessorTable<ForwardUnreadMessage, ForwardUnreadMessage.Builder>(ForwardUnreadMessageDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(82008),
              StringResources.ReadPrefixedString(82033), StringResources.ReadPrefixedString(81871) });

      // ForwardUnreadMessageReply has no 52662 after the prefix. It puts 82033 and 81426 there, so
      // its positions 3 and 4 hold names unlike most replies.
      ForwardUnreadMessageReplyDescriptor = Descriptor.MessageTypes[37];
      ForwardUnreadMessageReplyFieldTable = new FieldAccessorTable<ForwardUnreadMessageReply, ForwardUnreadMessageReply.Builder>(ForwardUnreadMessageReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(82033),
              StringResources.ReadPrefixedString(81426), StringResources.ReadPrefixedString(81975) });

      // ReadMessageRequest and ReadMessageReply both keep 52662 at position 3. The request ends
      // with 81975, which UpdateUnreadBadgeCountRequest also uses at its last position.
      ReadMessageRequestDescriptor = Descriptor.MessageTypes[38];
      ReadMessageRequestFieldTable = new FieldAccessorTable<ReadMessageRequest, ReadMessageRequest.Builder>(ReadMessageRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(81850), StringResources.ReadPrefixedString(81975) });

      ReadMessageReplyDescriptor = Descriptor.MessageTypes[39];
      ReadMessageReplyFieldTable = new FieldAccessorTable<ReadMessageReply, ReadMessageReply.Builder>(ReadMessageReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735) });

      // EndChatRequest has the prefix plus 82068, a lookup used nowhere else here. EndChatReply
      // has the plain prefix-plus-80735 shape.
      EndChatRequestDescriptor = Descriptor.MessageTypes[40];
      EndChatRequestFieldTable = new FieldAccessorTable<EndChatRequest, EndChatRequest.Builder>(EndChatRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(82068) });

      EndChatReplyDescriptor = Descriptor.MessageTypes[41];
      EndChatReplyFieldTable = new FieldAccessorTable<EndChatReply, EndChatReply.Builder>(EndChatReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80735) });

      // InviteRequest has eleven names and ends with 82167 and 82186. RefreshGroupKeyRequest, at
      // index 62, ends with the same two lookups in the same order.
      InviteRequestDescriptor = Descriptor.MessageTypes[42];
      InviteRequestFieldTable = new FieldAccessorTable<InviteRequest, InviteRequest.Builder>(InviteRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(82097), StringResources.ReadPrefixedString(80866), StringResources.ReadPrefixedString(82128), StringResources.ReadPrefixedString(80887),
              StringResources.ReadPrefixedString(80916), StringResources.ReadPrefixedString(82167), StringResources.ReadPrefixedString(82186) });

      InviteReplyDescriptor = Descriptor.MessageTypes[43];
      InviteReplyFieldTable = new FieldAccessorTable<InviteReply, InviteReply.Builder>(InviteReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(36409) });

      // The member-removal and owner-change pairs, indexes 44 to 47, share a shape. Each request
      // is the prefix, 52662 and one specific lookup. Each reply is the prefix, 52662, 80735 and
      // 36409.
      RemoveMemberRequestDescriptor = Descriptor.MessageTypes[44];
      RemoveMemberRequestFieldTable = new FieldAccessorTable<RemoveMemberRequest, RemoveMemberRequest.Builder>(RemoveMemberRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(82217) });

      RemoveMemberReplyDescriptor = Descriptor.MessageTypes[45];
      RemoveMemberReplyFieldTable = new FieldAccessorTable<RemoveMemberReply, RemoveMemberReply.Builder>(RemoveMemberReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(36409) });

      ChangeOwnerRequestDescriptor = Descriptor.MessageTypes[46];
      ChangeOwnerRequestFieldTable = new FieldAccessorTable<ChangeOwnerRequest, ChangeOwnerRequest.Builder>(ChangeOwnerRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(82248) });

      ChangeOwnerReplyDescriptor = Descriptor.MessageTypes[47];
      ChangeOwnerReplyFieldTable = new FieldAccessorTable<ChangeOwnerReply, ChangeOwnerReply.Builder>(ChangeOwnerReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(36409) });

      // ChangeChatroomMetaRequest has sixteen names. It reuses 36491 and 81759 from AllowChatReply
      // and ends with the 80999 to 81070 run that CreateChatroomRequest also contains. Its reply
      // adds a single name of its own, 82303.
      ChangeChatroomMetaRequestDescriptor = Descriptor.MessageTypes[48];
      ChangeChatroomMetaRequestFieldTable = new FieldAccessorTable<ChangeChatroomMetaRequest, ChangeChatroomMetaRequest.Builder>(ChangeChatroomMetaRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(36491), StringResources.ReadPrefixedString(81759), StringResources.ReadPrefixedString(82265), StringResources.ReadPrefixedString(80153),
              StringResources.ReadPrefixedString(36654), StringResources.ReadPrefixedString(36669), StringResources.ReadPrefixedString(82284), StringResources.ReadPrefixedString(45586),
              StringResources.ReadPrefixedString(80999), StringResources.ReadPrefixedString(81024), StringResources.ReadPrefixedString(81047), StringResources.ReadPrefixedString(81070) });

      ChangeChatroomMetaReplyDescriptor = Descriptor.MessageTypes[49];
      ChangeChatroomMetaReplyFieldTable = new FieldAccessorTable<ChangeChatroomMetaReply, ChangeChatroomMetaReply.Builder>(ChangeChatroomMetaReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(82303) });

      // The typing-subscription pairs, indexes 50 to 53, are the plain shapes: four names for each
      // request and five for each reply, where the extra name is 80735.
      SubscribeTypingStatusDescriptor = Descriptor.MessageTypes[50];
      SubscribeTypingStatusFieldTable = new FieldAccessorTable<SubscribeTypingStatus, SubscribeTypingStatus.Builder>(SubscribeTypingStatusDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662) });

      SubscribeTypingStatusReplyDescriptor = Descriptor.MessageTypes[51];
      SubscribeTypingStatusReplyFieldTable = new FieldAccessorTable<SubscribeTypingStatusReply, SubscribeTypingStatusReply.Builder>(SubscribeTypingStatusReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735) });

      UnsubscribeTypingStatusDescriptor = Descriptor.MessageTypes[52];
      UnsubscribeTypingStatusFieldTable = new FieldAccessorTable<UnsubscribeTypingStatus, UnsubscribeTypingStatus.Builder>(UnsubscribeTypingStatusDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662) });

      UnsubscribeTypingStatusReplyDescriptor = Descriptor.MessageTypes[53];
      UnsubscribeTypingStatusReplyFieldTable = new FieldAccessorTable<UnsubscribeTypingStatusReply, UnsubscribeTypingStatusReply.Builder>(UnsubscribeTypingStatusReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735) });

      // IsTyping has seven names and ends with 82336, 82347 and 82370. TypingUpdated has the same
      // three last names, but inserts 53132 before them, so its table has eight entries.
      IsTypingDescriptor = Descriptor.MessageTypes[54];
      IsTypingFieldTable = new FieldAccessorTable<IsTyping, IsTyping.Builder>(IsTypingDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(82336), StringResources.ReadPrefixedString(82347), StringResources.ReadPrefixedString(82370) });

      TypingUpdatedDescriptor = Descriptor.MessageTypes[55];
      TypingUpdatedFieldTable = new FieldAccessorTable<TypingUpdated, TypingUpdated.Builder>(TypingUpdatedDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(53132), StringResources.ReadPrefixedString(82336), StringResources.ReadPrefixedString(82347), StringResources.ReadPrefixedString(82370) });

      // RecallMessageRequest lists eight names. Its reply shares only the prefix, 52662 and 80205
      // with it, with 80735 in between.
      RecallMessageRequestDescriptor = Descriptor.MessageTypes[56];
      RecallMessageRequestFieldTable = new FieldAccessorTable<RecallMessageRequest, RecallMessageRequest.Builder>(RecallMessageRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(36409), StringResources.ReadPrefixedString(82385), StringResources.ReadPrefixedString(80205) });

      RecallMessageReplyDescriptor = Descriptor.MessageTypes[57];
      RecallMessageReplyFieldTable = new FieldAccessorTable<RecallMessageReply, RecallMessageReply.Builder>(RecallMessageReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(80205) });

      // The chatroom-destroy, invitation-accept and group-key-refresh pairs, indexes 58 to 63,
      // follow the common request and reply shapes. The exception is RefreshGroupKeyRequest, which
      // adds the two lookups it shares with InviteRequest.
      DestroyChatroomRequestDescriptor = Descriptor.MessageTypes[58];
      DestroyChatroomRequestFieldTable = new FieldAccessorTable<DestroyChatroomRequest, DestroyChatroomRequest.Builder>(DestroyChatroomRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662) });

      DestroyChatroomReplyDescriptor = Descriptor.MessageTypes[59];
      DestroyChatroomReplyFieldTable = new FieldAccessorTable<DestroyChatroomReply, DestroyChatroomReply.Builder>(DestroyChatroomReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735) });

      AcceptInvitationDescriptor = Descriptor.MessageTypes[60];
      AcceptInvitationFieldTable = new FieldAccessorTable<AcceptInvitation, AcceptInvitation.Builder>(AcceptInvitationDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662) });

      AcceptInvitationReplyDescriptor = Descriptor.MessageTypes[61];
      AcceptInvitationReplyFieldTable = new FieldAccessorTable<AcceptInvitationReply, AcceptInvitationReply.Builder>(AcceptInvitationReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735) });

      RefreshGroupKeyRequestDescriptor = Descriptor.MessageTypes[62];
      RefreshGroupKeyRequestFieldTable = new FieldAccessorTable<RefreshGroupKeyRequest, RefreshGroupKeyRequest.Builder>(RefreshGroupKeyRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(82167), StringResources.ReadPrefixedString(82186) });

      RefreshGroupKeyReplyDescriptor = Descriptor.MessageTypes[63];
      RefreshGroupKeyReplyFieldTable = new FieldAccessorTable<RefreshGroupKeyReply, RefreshGroupKeyReply.Builder>(RefreshGroupKeyReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735) });

      // UnsealMessageRequest has seven names and ends with 82404, which only this table uses. Its
      // reply is the usual five-name shape.
      UnsealMessageRequestDescriptor = Descriptor.MessageTypes[64];
      UnsealMessageRequestFieldTable = new FieldAccessorTable<UnsealMessageRequest, UnsealMessageRequest.Builder>(UnsealMessageRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(53132), StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(82404) });

      UnsealMessageReplyDescriptor = Descriptor.MessageTypes[65];
      UnsealMessageReplyFieldTable = new FieldAccessorTable<UnsealMessageReply, UnsealMessageReply.Builder>(UnsealMessageReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735) });

      // GetAllReadAckRequest ends with 81525. GetAllReadAckReply also ends with 81525, but after
      // 80735 and 82423, so that name sits at position 3 in the request and position 5 in the
      // reply.
      GetAllReadAckRequestDescriptor = Descriptor.MessageTypes[66];
      GetAllReadAckRequestFieldTable = new FieldAccessorTable<GetAllReadAckRequest, GetAllReadAckRequest.Builder>(GetAllReadAckRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(81525) });

      GetAllReadAckReplyDescriptor = Descriptor.MessageTypes[67];
      GetAllReadAckReplyFieldTable = new FieldAccessorTable<GetAllReadAckReply, GetAllReadAckReply.Builder>(GetAllReadAckReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80735),
              StringResources.ReadPrefixedString(82423), StringResources.ReadPrefixedString(81525) });

      UpdateUnreadBadgeCountRequestDescriptor = Descriptor.MessageTypes[68];
      UpdateUnreadBadgeCountRequestFieldTable = new FieldAccessorTable<UpdateUnreadBadgeCountRequest, UpdateUnreadBadgeCountRequest.Builder>(UpdateUnreadBadgeCountRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(81975) });

      UpdateUnreadBadgeCountReplyDescriptor = Descriptor.MessageTypes[69];
      UpdateUnreadBadgeCountReplyFieldTable = new FieldAccessorTable<UpdateUnreadBadgeCountReply, UpdateUnreadBadgeCountReply.Builder>(UpdateUnreadBadgeCountReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80735) });

      // AdminRequest has three names and no 80378 or 79635 prefix. It starts with 80572, then
      // 52662 and 80887. So its field 0 maps to a different property name than in most other
      // requests.
      AdminRequestDescriptor = Descriptor.MessageTypes[70];
      AdminRequestFieldTable = new FieldAccessorTable<AdminRequest, AdminRequest.Builder>(AdminRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662), StringResources.ReadPrefixedString(80887) });

      // EndVchat has six names. It shares 82456 and 82516, at positions 3 and 5, with RemoveActor
      // at index 90, while position 4 differs between them.
      EndVchatDescriptor = Descriptor.MessageTypes[71];
      EndVchatFieldTable = new FieldAccessorTable<EndVchat, EndVchat.Builder>(EndVchatDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(82456),
              StringResources.ReadPrefixedString(82485), StringResources.ReadPrefixedString(82516) });

      // CancelReservedVchat orders its lookups as 80378, 52662, 82535, 80572, so the name behind
      // 80572 sits last here rather than third. Copying a table from a neighbouring message would
      // misassign accessors.
      CancelReservedVchatDescriptor = Descriptor.MessageTypes[72];
      CancelReservedVchatFieldTable = new FieldAccessorTable<CancelReservedVchat, CancelReservedVchat.Builder>(CancelReservedVchatDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(52662), StringResources.ReadPrefixedString(82535), StringResources.ReadPrefixedString(80572) });

      // UpdateSlackLinkRequest has the prefix, 52662 and one specific lookup. Its reply is the
      // standard five-name shape.
      UpdateSlackLinkRequestDescriptor = Descriptor.MessageTypes[73];
      UpdateSlackLinkRequestFieldTable = new FieldAccessorTable<UpdateSlackLinkRequest, UpdateSlackLinkRequest.Builder>(UpdateSlackLinkRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(82566) });

      UpdateSlackLinkReplyDescriptor = Descriptor.MessageTypes[74];
      UpdateSlackLinkReplyFieldTable = new FieldAccessorTable<UpdateSlackLinkReply, UpdateSlackLinkReply.Builder>(UpdateSlackLinkReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735) });

      // ImportantMessageRequest starts with 80572, then 82583, before 80378 and 79635. Its reply
      // starts with 80572, then 80378. Both follow their own descriptors' field order, not the
      // common prefix.
      ImportantMessageRequestDescriptor = Descriptor.MessageTypes[75];
      ImportantMessageRequestFieldTable = new FieldAccessorTable<ImportantMessageRequest, ImportantMessageRequest.Builder>(ImportantMessageRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(82583), StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635),
              StringResources.ReadPrefixedString(52662), StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(82606), StringResources.ReadPrefixedString(53156),
              StringResources.ReadPrefixedString(82629) });

      ImportantMessageReplyDescriptor = Descriptor.MessageTypes[76];
      ImportantMessageReplyFieldTable = new FieldAccessorTable<ImportantMessageReply, ImportantMessageReply.Builder>(ImportantMessageReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(80735) });

      // ReserveChatRequest has nine names. It shares 82644 with ReserveChatReply, where that
      // lookup also sits right after 52662. The reply ends with 82726, used by no other table.
      ReserveChatRequestDescriptor = Descriptor.MessageTypes[77];
      ReserveChatRequestFieldTable = new FieldAccessorTable<ReserveChatRequest, ReserveChatRequest.Builder>(ReserveChatRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(82644), StringResources.ReadPrefixedString(82685), StringResources.ReadPrefixedString(81250), StringResources.ReadPrefixedString(81281),
              StringResources.ReadPrefixedString(81316) });

      ReserveChatReplyDescriptor = Descriptor.MessageTypes[78];
      ReserveChatReplyFieldTable = new FieldAccessorTable<ReserveChatReply, ReserveChatReply.Builder>(ReserveChatReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(82644), StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(82726) });

      // WelcomeRequest and WelcomeReply both start with 80572, then 80378 and 79635. The reply
      // repeats the request's six lookups in the same order and adds 80735, so the shared
      // properties line up position for position.
      WelcomeRequestDescriptor = Descriptor.MessageTypes[79];
      WelcomeRequestFieldTable = new FieldAccessorTable<WelcomeRequest, WelcomeRequest.Builder>(WelcomeRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(81316), StringResources.ReadPrefixedString(36409) });

      WelcomeReplyDescriptor = Descriptor.MessageTypes[80];
      WelcomeReplyFieldTable = new FieldAccessorTable<WelcomeReply, WelcomeReply.Builder>(WelcomeReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(81316), StringResources.ReadPrefixedString(36409), StringResources.ReadPrefixedString(80735) });

      // UpdateMessageRequest matches ChatRequest's first eight lookups in the same order but does
      // not include the ninth. UpdateMessageReply ends with 81356, as ChatReply's sixth name does.
      UpdateMessageRequestDescriptor = Descriptor.MessageTypes[81];
      UpdateMessageRequestFieldTable = new FieldAccessorTable<UpdateMessageRequest, UpdateMessageRequest.Builder>(UpdateMessageRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(81215), StringResources.ReadPrefixedString(81250), StringResources.ReadPrefixedString(81281), StringResources.ReadPrefixedString(81316) });

      UpdateMessageReplyDescriptor = Descriptor.MessageTypes[82];
      UpdateMessageReplyFieldTable = new FieldAccessorTable<UpdateMessageReply, UpdateMessageReply.Builder>(UpdateMessageReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(81356) });

      // JoinRequest is the plain four-name request. JoinReply adds 82787 before 80735, which is
      // the only place that lookup appears.
      JoinRequestDescriptor = Descriptor.MessageTypes[83];
      JoinRequestFieldTable = new FieldAccessorTable<JoinRequest, JoinRequest.Builder>(JoinRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662) });

      JoinReplyDescriptor = Descriptor.MessageTypes[84];
      JoinReplyFieldTable = new FieldAccessorTable<JoinReply, JoinReply.Builder>(JoinReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(82787), StringResources.ReadPrefixedString(80735) });

      // AllowJoinRequest and AllowJoinReply share 82872. It is the last name of the request and
      // the next-to-last of the reply, which ends with 80735.
      AllowJoinRequestDescriptor = Descriptor.MessageTypes[85];
      AllowJoinRequestFieldTable = new FieldAccessorTable<AllowJoinRequest, AllowJoinRequest.Builder>(AllowJoinRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(82816), StringResources.ReadPrefixedString(82841), StringResources.ReadPrefixedString(82872) });

      AllowJoinReplyDescriptor = Descriptor.MessageTypes[86];
      AllowJoinReplyFieldTable = new FieldAccessorTable<AllowJoinReply, AllowJoinReply.Builder>(AllowJoinReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(82897), StringResources.ReadPrefixedString(82926), StringResources.ReadPrefixedString(82872), StringResources.ReadPrefixedString(80735) });

      // AlternativePushRequest is the widest table in the method: five full rows of four and two
      // more, twenty-two names. Many lookups are shared with InboxEntry, but in a different order,
      // so this list has to follow this message's own field numbering one for one.
      AlternativePushRequestDescriptor = Descriptor.MessageTypes[87];
      AlternativePushRequestFieldTable = new FieldAccessorTable<AlternativePushRequest, AlternativePushRequest.Builder>(AlternativePushRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(36392), StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(53132), StringResources.ReadPrefixedString(80121),
              StringResources.ReadPrefixedString(80106), StringResources.ReadPrefixedString(80138), StringResources.ReadPrefixedString(82961), StringResources.ReadPrefixedString(36409),
              StringResources.ReadPrefixedString(36426), StringResources.ReadPrefixedString(82980), StringResources.ReadPrefixedString(80166), StringResources.ReadPrefixedString(82997),
              StringResources.ReadPrefixedString(53107), StringResources.ReadPrefixedString(80205), StringResources.ReadPrefixedString(80278), StringResources.ReadPrefixedString(80311),
              StringResources.ReadPrefixedString(80334), StringResources.ReadPrefixedString(52683) });

      // AlternativePushReply has only the prefix and 52662. It has no 80735 result name, unlike
      // most replies.
      AlternativePushReplyDescriptor = Descriptor.MessageTypes[88];
      AlternativePushReplyFieldTable = new FieldAccessorTable<AlternativePushReply, AlternativePushReply.Builder>(AlternativePushReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662) });

      // BotMessage has four names. The fourth, 83018, appears only here.
      BotMessageDescriptor = Descriptor.MessageTypes[89];
      BotMessageFieldTable = new FieldAccessorTable<BotMessage, BotMessage.Builder>(BotMessageDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(83018) });

      RemoveActorDescriptor = Descriptor.MessageTypes[90];
      RemoveActorFieldTable = new FieldAccessorTable<RemoveActor, RemoveActor.Builder>(RemoveActorDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(82456),
              StringResources.ReadPrefixedString(83039), StringResources.ReadPrefixedString(82516) });

      // NotificationRequest and NotificationReply share 83068 at position 3. The request adds
      // 82347, which it shares with the typing tables, and 36476.
      NotificationRequestDescriptor = Descriptor.MessageTypes[91];
      NotificationRequestFieldTable = new FieldAccessorTable<NotificationRequest, NotificationRequest.Builder>(NotificationRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(83068),
              StringResources.ReadPrefixedString(82347), StringResources.ReadPrefixedString(36476) });

      NotificationReplyDescriptor = Descriptor.MessageTypes[92];
      NotificationReplyFieldTable = new FieldAccessorTable<NotificationReply, NotificationReply.Builder>(NotificationReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(83068) });

      // The gateway open and close requests have only the three prefix names. Their replies add
      // 80735. These are the smallest request and reply tables after the echo messages.
      OpenGatewayRequestDescriptor = Descriptor.MessageTypes[93];
      OpenGatewayRequestFieldTable = new FieldAccessorTable<OpenGatewayRequest, OpenGatewayRequest.Builder>(OpenGatewayRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572) });

      OpenGatewayReplyDescriptor = Descriptor.MessageTypes[94];
      OpenGatewayReplyFieldTable = new FieldAccessorTable<OpenGatewayReply, OpenGatewayReply.Builder>(OpenGatewayReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80735) });

      CloseGatewayRequestDescriptor = Descriptor.MessageTypes[95];
      CloseGatewayRequestFieldTable = new FieldAccessorTable<CloseGatewayRequest, CloseGatewayRequest.Builder>(CloseGatewayRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572) });

      CloseGatewayReplyDescriptor = Descriptor.MessageTypes[96];
      CloseGatewayReplyFieldTable = new FieldAccessorTable<CloseGatewayReply, CloseGatewayReply.Builder>(CloseGatewayReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80735) });

      // ConnectionReset has the prefix plus 83081. ChangeActiveConnectionRequest, next, has the
      // prefix plus 82980, which AlternativePushRequest also lists.
      ConnectionResetDescriptor = Descriptor.MessageTypes[97];
      ConnectionResetFieldTable = new FieldAccessorTable<ConnectionReset, ConnectionReset.Builder>(ConnectionResetDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(83081) });

      ChangeActiveConnectionRequestDescriptor = Descriptor.MessageTypes[98];
      ChangeActiveConnectionRequestFieldTable = new FieldAccessorTable<ChangeActiveConnectionRequest, ChangeActiveConnectionRequest.Builder>(ChangeActiveConnectionRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(82980) });

      ChangeActiveConnectionReplyDescriptor = Descriptor.MessageTypes[99];
      ChangeActiveConnectionReplyFieldTable = new FieldAccessorTable<ChangeActiveConnectionReply, ChangeActiveConnectionReply.Builder>(ChangeActiveConnectionReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80735) });

      // SaveCallLogRequest has nine names, including 53132 and 80121 in that order.
      // AlternativePushRequest has the same two in the same order, at positions 6 and 7 rather
      // than 6 and 7 of this list.
      SaveCallLogRequestDescriptor = Descriptor.MessageTypes[100];
      SaveCallLogRequestFieldTable = new FieldAccessorTable<SaveCallLogRequest, SaveCallLogRequest.Builder>(SaveCallLogRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(83092), StringResources.ReadPrefixedString(83105), StringResources.ReadPrefixedString(53132), StringResources.ReadPrefixedString(80121),
              StringResources.ReadPrefixedString(83128) });

      SaveCallLogReplyDescriptor = Descriptor.MessageTypes[101];
      SaveCallLogReplyFieldTable = new FieldAccessorTable<SaveCallLogReply, SaveCallLogReply.Builder>(SaveCallLogReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735) });

      // GetAllConnectionStatusRequest has only the prefix. Its reply adds 80735 and 83167, five
      // names in all.
      GetAllConnectionStatusRequestDescriptor = Descriptor.MessageTypes[102];
      GetAllConnectionStatusRequestFieldTable = new FieldAccessorTable<GetAllConnectionStatusRequest, GetAllConnectionStatusRequest.Builder>(GetAllConnectionStatusRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572) });

      GetAllConnectionStatusReplyDescriptor = Descriptor.MessageTypes[103];
      GetAllConnectionStatusReplyFieldTable = new FieldAccessorTable<GetAllConnectionStatusReply, GetAllConnectionStatusReply.Builder>(GetAllConnectionStatusReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80735),
              StringResources.ReadPrefixedString(83167) });

      // ShutdownConnectionRequest has the prefix plus 83208. Its reply is the plain four-name
      // shape with 80735.
      ShutdownConnectionRequestDescriptor = Descriptor.MessageTypes[104];
      ShutdownConnectionRequestFieldTable = new FieldAccessorTable<ShutdownConnectionRequest, ShutdownConnectionRequest.Builder>(ShutdownConnectionRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(83208) });

      ShutdownConnectionReplyDescriptor = Descriptor.MessageTypes[105];
      ShutdownConnectionReplyFieldTable = new FieldAccessorTable<ShutdownConnectionReply, ShutdownConnectionReply.Builder>(ShutdownConnectionReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(80735) });

      // ResultFail has three names: Result's first two lookups, then 80572. A handler that reads
      // results through reflection finds the shared properties at positions 0 and 1 of both types.
      ResultFailDescriptor = Descriptor.MessageTypes[106];
      ResultFailFieldTable = new FieldAccessorTable<ResultFail, ResultFail.Builder>(ResultFailDescriptor,
          new string[] { StringResources.ReadPrefixedString(80502), StringResources.ReadPrefixedString(80511), StringResources.ReadPrefixedString(80572) });

      // MessageReadCountRequest and MessageReadCountReply both end with 83237. The reply puts
      // 80735 before it, so the shared name is at position 4 in the request and 5 in the reply.
      MessageReadCountRequestDescriptor = Descriptor.MessageTypes[107];
      MessageReadCountRequestFieldTable = new FieldAccessorTable<MessageReadCountRequest, MessageReadCountRequest.Builder>(MessageReadCountRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(83237) });

      MessageReadCountReplyDescriptor = Descriptor.MessageTypes[108];
      MessageReadCountReplyFieldTable = new FieldAccessorTable<MessageReadCountReply, MessageReadCountReply.Builder>(MessageReadCountReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(83237) });

      // RealtimeNotiRequest and RealtimeNotiReply both have 83262 at position 3. The request then
      // lists message-related lookups that InboxEntry and AlternativePushRequest also use.
      RealtimeNotiRequestDescriptor = Descriptor.MessageTypes[109];
      RealtimeNotiRequestFieldTable = new FieldAccessorTable<RealtimeNotiRequest, RealtimeNotiRequest.Builder>(RealtimeNotiRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(83262),
              StringResources.ReadPrefixedString(80095), StringResources.ReadPrefixedString(80138), StringResources.ReadPrefixedString(82997), StringResources.ReadPrefixedString(80783) });

      RealtimeNotiReplyDescriptor = Descriptor.MessageTypes[110];
      RealtimeNotiReplyFieldTable = new FieldAccessorTable<RealtimeNotiReply, RealtimeNotiReply.Builder>(RealtimeNotiReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(83262),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(81356) });

      // NotibotChatRequest repeats CreateChatroomRequest's lookups in the same order up to 80866,
      // then ends with 81215. Ten names in all.
      NotibotChatRequestDescriptor = Descriptor.MessageTypes[111];
      NotibotChatRequestFieldTable = new FieldAccessorTable<NotibotChatRequest, NotibotChatRequest.Builder>(NotibotChatRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(36392),
              StringResources.ReadPrefixedString(80783), StringResources.ReadPrefixedString(80802), StringResources.ReadPrefixedString(80829), StringResources.ReadPrefixedString(80166),
              StringResources.ReadPrefixedString(80866), StringResources.ReadPrefixedString(81215) });

      // NotibotChatReply has nine names. It shares 81132, 81165 and 80153 with CreateChatroomReply
      // and inserts 81356 between the first two.
      NotibotChatReplyDescriptor = Descriptor.MessageTypes[112];
      NotibotChatReplyFieldTable = new FieldAccessorTable<NotibotChatReply, NotibotChatReply.Builder>(NotibotChatReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80735), StringResources.ReadPrefixedString(81132), StringResources.ReadPrefixedString(81356), StringResources.ReadPrefixedString(81165),
              StringResources.ReadPrefixedString(80153) });

      // UpdateVchatRequest has nineteen names: four rows of four plus three. It reuses lookups
      // from CallUser, 80591 and 80606, and from ImportantMessageRequest, 82583, each in its own
      // position for this message. Its last three lookups are used by no other table.
      UpdateVchatRequestDescriptor = Descriptor.MessageTypes[113];
      UpdateVchatRequestFieldTable = new FieldAccessorTable<UpdateVchatRequest, UpdateVchatRequest.Builder>(UpdateVchatRequestDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662),
              StringResources.ReadPrefixedString(80887), StringResources.ReadPrefixedString(83295), StringResources.ReadPrefixedString(80591), StringResources.ReadPrefixedString(83326),
              StringResources.ReadPrefixedString(3027), StringResources.ReadPrefixedString(83357), StringResources.ReadPrefixedString(82583), StringResources.ReadPrefixedString(83382),
              StringResources.ReadPrefixedString(80606), StringResources.ReadPrefixedString(83405), StringResources.ReadPrefixedString(53107), StringResources.ReadPrefixedString(83424),
              StringResources.ReadPrefixedString(83449), StringResources.ReadPrefixedString(83476), StringResources.ReadPrefixedString(83513) });

      // UpdateVchatReply, at index 114, is the last entry. It puts 80783 and 83550 before 80572,
      // so 80572 sits at position 4 here instead of position 2. That position has to match this
      // descriptor's field order.
      UpdateVchatReplyDescriptor = Descriptor.MessageTypes[114];
      UpdateVchatReplyFieldTable = new FieldAccessorTable<UpdateVchatReply, UpdateVchatReply.Builder>(UpdateVchatReplyDescriptor,
          new string[] { StringResources.ReadPrefixedString(80378), StringResources.ReadPrefixedString(79635), StringResources.ReadPrefixedString(80783), StringResources.ReadPrefixedString(83550),
              StringResources.ReadPrefixedString(80572), StringResources.ReadPrefixedString(52662), StringResources.ReadPrefixedString(80735) });

      // This registry is created only after every descriptor and table field is set. If a table
      // constructor throws, control never reaches here and the type initializer fails.
      ExtensionRegistry registry = ExtensionRegistry.CreateInstance();
      // Adds this file's own extensions, of which there are none, because the method body is
      // empty.
      RegisterAllExtensions(registry);
      // Registers the C# option extensions. On the library's second parse of the descriptor bytes,
      // those options are then read as typed values and not kept as unknown fields.
      Google.ProtocolBuffers.DescriptorProtos.CSharpOptions.RegisterAllExtensions(registry);
      // Returning a non-null registry makes the library parse the descriptor data again with these
      // extensions. Returning null would skip that second parse and leave any option extensions
      // unread.
      return registry;
    }
    #endregion
  }
}
