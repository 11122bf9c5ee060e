// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class RecallMessageRequest : pb::GeneratedMessage<RecallMessageRequest, RecallMessageRequest.Builder> {
    private RecallMessageRequest() { }
    public static RecallMessageRequest DefaultInstance { get; } = new RecallMessageRequest().MakeReadOnly();
    public override RecallMessageRequest DefaultInstanceForType => DefaultInstance;
    protected override RecallMessageRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.RecallMessageRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<RecallMessageRequest, RecallMessageRequest.Builder> InternalFieldAccessors => MsgFrontend.RecallMessageRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? msgId_;
    public bool HasMsgId => msgId_ != null;
    public long MsgId => msgId_ ?? 0L;

    private long? sentTime_;
    public bool HasSentTime => sentTime_ != null;
    public long SentTime => sentTime_ ?? 0L;

    private string reserved_;
    public bool HasReserved => reserved_ != null;
    public string Reserved => reserved_ ?? "";

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 3, null, msgId_);
      output.WriteField(pbd::FieldType.Int64, 4, null, sentTime_);
      output.WriteField(pbd::FieldType.String, 5, null, reserved_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, msgId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 4, sentTime_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 5, reserved_);
        return memoizedSerializedSize = size;
      }
    }

    public static RecallMessageRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private RecallMessageRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<RecallMessageRequest, Builder> {
      private bool resultIsReadOnly;
      private RecallMessageRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(RecallMessageRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private RecallMessageRequest PrepareBuilder() {
        if (resultIsReadOnly) { RecallMessageRequest original = result; result = new RecallMessageRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override RecallMessageRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override RecallMessageRequest DefaultInstanceForType => DefaultInstance;
      public override RecallMessageRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(RecallMessageRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.msgId_ != null) result.msgId_ = other.msgId_;
        if (other.sentTime_ != null) result.sentTime_ = other.sentTime_;
        if (other.reserved_ != null) result.reserved_ = other.reserved_;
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
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.msgId_); break;
            case 32: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.sentTime_); break;
            case 42: input.ReadPrimitiveField(pbd::FieldType.String, ref result.reserved_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetMsgId(long value) { PrepareBuilder().msgId_ = value; return this; }

      public Builder SetSentTime(long value) { PrepareBuilder().sentTime_ = value; return this; }

      public Builder SetReserved(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().reserved_ = value; return this; }
    }
  }
}

#endregion Designer generated code
