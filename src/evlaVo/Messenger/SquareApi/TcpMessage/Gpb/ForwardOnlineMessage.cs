// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ForwardOnlineMessage : pb::GeneratedMessage<ForwardOnlineMessage, ForwardOnlineMessage.Builder> {
    private ForwardOnlineMessage() { }
    public static ForwardOnlineMessage DefaultInstance { get; } = new ForwardOnlineMessage().MakeReadOnly();
    public override ForwardOnlineMessage DefaultInstanceForType => DefaultInstance;
    protected override ForwardOnlineMessage ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ForwardOnlineMessageDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ForwardOnlineMessage, ForwardOnlineMessage.Builder> InternalFieldAccessors => MsgFrontend.ForwardOnlineMessageFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private ChatType? chatType_;
    public bool HasChatType => chatType_ != null;
    public ChatType ChatType => chatType_ ?? gpb::ChatType.SINGLE;

    private InboxEntry inboxEntry_;
    public bool HasInboxEntry => inboxEntry_ != null;
    public InboxEntry InboxEntry => inboxEntry_ ?? gpb::InboxEntry.DefaultInstance;

    private bool? skipReply_;
    public bool HasSkipReply => skipReply_ != null;
    public bool SkipReply => skipReply_ ?? false;

    private long? currentTimestamp_;
    public bool HasCurrentTimestamp => currentTimestamp_ != null;
    public long CurrentTimestamp => currentTimestamp_ ?? 0L;

    private bool? isActiveForward_;
    public bool HasIsActiveForward => isActiveForward_ != null;
    public bool IsActiveForward => isActiveForward_ ?? false;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.Enum, 3, null, chatType_);
      output.WriteField(pbd::FieldType.Message, 4, null, inboxEntry_);
      output.WriteField(pbd::FieldType.Bool, 5, null, skipReply_);
      output.WriteField(pbd::FieldType.Int64, 6, null, currentTimestamp_);
      output.WriteField(pbd::FieldType.Bool, 7, null, isActiveForward_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Enum, 3, chatType_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 4, inboxEntry_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Bool, 5, skipReply_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 6, currentTimestamp_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Bool, 7, isActiveForward_);
        return memoizedSerializedSize = size;
      }
    }

    public static ForwardOnlineMessage ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ForwardOnlineMessage MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ForwardOnlineMessage, Builder> {
      private bool resultIsReadOnly;
      private ForwardOnlineMessage result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ForwardOnlineMessage cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ForwardOnlineMessage PrepareBuilder() {
        if (resultIsReadOnly) { ForwardOnlineMessage original = result; result = new ForwardOnlineMessage(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ForwardOnlineMessage MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ForwardOnlineMessage DefaultInstanceForType => DefaultInstance;
      public override ForwardOnlineMessage BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ForwardOnlineMessage other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.chatType_ != null) result.chatType_ = other.chatType_;
        if (other.inboxEntry_ != null) result.inboxEntry_ = result.inboxEntry_ == null ? other.inboxEntry_ : gpb::InboxEntry.CreateBuilder(result.inboxEntry_).MergeFrom(other.inboxEntry_).BuildPartial();
        if (other.skipReply_ != null) result.skipReply_ = other.skipReply_;
        if (other.currentTimestamp_ != null) result.currentTimestamp_ = other.currentTimestamp_;
        if (other.isActiveForward_ != null) result.isActiveForward_ = other.isActiveForward_;
        MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          switch (tag) {
            case 8: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.requestId_); break;
            case 16: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.chatroomId_); break;
            case 24: input.ReadPrimitiveField(pbd::FieldType.Enum, ref result.chatType_); break;
            case 34: result.inboxEntry_ = input.ReadMessage(result.InboxEntry, extensionRegistry); break;
            case 40: input.ReadPrimitiveField(pbd::FieldType.Bool, ref result.skipReply_); break;
            case 48: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.currentTimestamp_); break;
            case 56: input.ReadPrimitiveField(pbd::FieldType.Bool, ref result.isActiveForward_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetChatType(ChatType value) { PrepareBuilder().chatType_ = value; return this; }

      public Builder SetInboxEntry(InboxEntry value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().inboxEntry_ = value; return this; }

      public Builder SetSkipReply(bool value) { PrepareBuilder().skipReply_ = value; return this; }

      public Builder SetCurrentTimestamp(long value) { PrepareBuilder().currentTimestamp_ = value; return this; }
    }
  }
}

#endregion Designer generated code
