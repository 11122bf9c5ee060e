// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class AlternativePushRequest : pb::GeneratedMessage<AlternativePushRequest, AlternativePushRequest.Builder> {
    private AlternativePushRequest() { }
    public static AlternativePushRequest DefaultInstance { get; } = new AlternativePushRequest().MakeReadOnly();
    public override AlternativePushRequest DefaultInstanceForType => DefaultInstance;
    protected override AlternativePushRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.AlternativePushRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<AlternativePushRequest, AlternativePushRequest.Builder> InternalFieldAccessors => MsgFrontend.AlternativePushRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private ChatType? chatType_;
    public bool HasChatType => chatType_ != null;
    public ChatType ChatType => chatType_ ?? gpb::ChatType.SINGLE;

    private long? msgId_;
    public bool HasMsgId => msgId_ != null;
    public long MsgId => msgId_ ?? 0L;

    private MsgType? msgType_;
    public bool HasMsgType => msgType_ != null;
    public MsgType MsgType => msgType_ ?? gpb::MsgType.TEXT;

    private string chatMsg_;
    public bool HasChatMsg => chatMsg_ != null;
    public string ChatMsg => chatMsg_ ?? "";

    private long? sender_;
    public bool HasSender => sender_ != null;
    public long Sender => sender_ ?? 0L;

    private long? receiver_;
    public bool HasReceiver => receiver_ != null;
    public long Receiver => receiver_ ?? 0L;

    private long? sentTime_;
    public bool HasSentTime => sentTime_ != null;
    public long SentTime => sentTime_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.Enum, 3, null, chatType_);
      output.WriteField(pbd::FieldType.Int64, 4, null, msgId_);
      output.WriteField(pbd::FieldType.Enum, 5, null, msgType_);
      output.WriteField(pbd::FieldType.String, 6, null, chatMsg_);
      output.WriteField(pbd::FieldType.Int64, 7, null, sender_);
      output.WriteField(pbd::FieldType.Int64, 8, null, receiver_);
      output.WriteField(pbd::FieldType.Int64, 9, null, sentTime_);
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
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 4, msgId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Enum, 5, msgType_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 6, chatMsg_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 7, sender_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 8, receiver_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 9, sentTime_);
        return memoizedSerializedSize = size;
      }
    }

    public static AlternativePushRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private AlternativePushRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<AlternativePushRequest, Builder> {
      private bool resultIsReadOnly;
      private AlternativePushRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(AlternativePushRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private AlternativePushRequest PrepareBuilder() {
        if (resultIsReadOnly) { AlternativePushRequest original = result; result = new AlternativePushRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override AlternativePushRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override AlternativePushRequest DefaultInstanceForType => DefaultInstance;
      public override AlternativePushRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(AlternativePushRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.chatType_ != null) result.chatType_ = other.chatType_;
        if (other.msgId_ != null) result.msgId_ = other.msgId_;
        if (other.msgType_ != null) result.msgType_ = other.msgType_;
        if (other.chatMsg_ != null) result.chatMsg_ = other.chatMsg_;
        if (other.sender_ != null) result.sender_ = other.sender_;
        if (other.receiver_ != null) result.receiver_ = other.receiver_;
        if (other.sentTime_ != null) result.sentTime_ = other.sentTime_;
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
            case 32: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.msgId_); break;
            case 40: input.ReadPrimitiveField(pbd::FieldType.Enum, ref result.msgType_); break;
            case 50: input.ReadPrimitiveField(pbd::FieldType.String, ref result.chatMsg_); break;
            case 56: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.sender_); break;
            case 64: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.receiver_); break;
            case 72: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.sentTime_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetChatType(ChatType value) { PrepareBuilder().chatType_ = value; return this; }

      public Builder SetMsgId(long value) { PrepareBuilder().msgId_ = value; return this; }

      public Builder SetMsgType(MsgType value) { PrepareBuilder().msgType_ = value; return this; }

      public Builder SetChatMsg(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().chatMsg_ = value; return this; }

      public Builder SetSender(long value) { PrepareBuilder().sender_ = value; return this; }

      public Builder SetReceiver(long value) { PrepareBuilder().receiver_ = value; return this; }

      public Builder SetSentTime(long value) { PrepareBuilder().sentTime_ = value; return this; }
    }
  }
}

#endregion Designer generated code
