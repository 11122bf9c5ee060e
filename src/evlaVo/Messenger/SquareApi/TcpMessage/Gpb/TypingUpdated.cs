// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class TypingUpdated : pb::GeneratedMessage<TypingUpdated, TypingUpdated.Builder> {
    private TypingUpdated() { }
    public static TypingUpdated DefaultInstance { get; } = new TypingUpdated().MakeReadOnly();
    public override TypingUpdated DefaultInstanceForType => DefaultInstance;
    protected override TypingUpdated ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.TypingUpdatedDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<TypingUpdated, TypingUpdated.Builder> InternalFieldAccessors => MsgFrontend.TypingUpdatedFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? sender_;
    public bool HasSender => sender_ != null;
    public long Sender => sender_ ?? 0L;

    private string state_;
    public bool HasState => state_ != null;
    public string State => state_ ?? "";

    private IsTypingContentType? contentType_;
    public bool HasContentType => contentType_ != null;
    public IsTypingContentType ContentType => contentType_ ?? gpb::IsTypingContentType.CONTENT_TEXT;

    private int? refresh_;
    public bool HasRefresh => refresh_ != null;
    public int Refresh => refresh_ ?? 0;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 3, null, sender_);
      output.WriteField(pbd::FieldType.String, 4, null, state_);
      output.WriteField(pbd::FieldType.Enum, 5, null, contentType_);
      output.WriteField(pbd::FieldType.Int32, 6, null, refresh_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, sender_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 4, state_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Enum, 5, contentType_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int32, 6, refresh_);
        return memoizedSerializedSize = size;
      }
    }

    public static TypingUpdated ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private TypingUpdated MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<TypingUpdated, Builder> {
      private bool resultIsReadOnly;
      private TypingUpdated result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(TypingUpdated cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private TypingUpdated PrepareBuilder() {
        if (resultIsReadOnly) { TypingUpdated original = result; result = new TypingUpdated(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override TypingUpdated MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override TypingUpdated DefaultInstanceForType => DefaultInstance;
      public override TypingUpdated BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(TypingUpdated other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.sender_ != null) result.sender_ = other.sender_;
        if (other.state_ != null) result.state_ = other.state_;
        if (other.contentType_ != null) result.contentType_ = other.contentType_;
        if (other.refresh_ != null) result.refresh_ = other.refresh_;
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
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.sender_); break;
            case 34: input.ReadPrimitiveField(pbd::FieldType.String, ref result.state_); break;
            case 40: input.ReadPrimitiveField(pbd::FieldType.Enum, ref result.contentType_); break;
            case 48: input.ReadPrimitiveField(pbd::FieldType.Int32, ref result.refresh_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetSender(long value) { PrepareBuilder().sender_ = value; return this; }

      public Builder SetState(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().state_ = value; return this; }

      public Builder SetContentType(IsTypingContentType value) { PrepareBuilder().contentType_ = value; return this; }

      public Builder SetRefresh(int value) { PrepareBuilder().refresh_ = value; return this; }
    }
  }
}

#endregion Designer generated code
