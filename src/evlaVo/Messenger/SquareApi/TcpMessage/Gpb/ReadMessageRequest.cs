// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ReadMessageRequest : pb::GeneratedMessage<ReadMessageRequest, ReadMessageRequest.Builder> {
    private ReadMessageRequest() { }
    public static ReadMessageRequest DefaultInstance { get; } = new ReadMessageRequest().MakeReadOnly();
    public override ReadMessageRequest DefaultInstanceForType => DefaultInstance;
    protected override ReadMessageRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ReadMessageRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ReadMessageRequest, ReadMessageRequest.Builder> InternalFieldAccessors => MsgFrontend.ReadMessageRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private InboxEntry inboxEntry_;
    public bool HasInboxEntry => inboxEntry_ != null;
    public InboxEntry InboxEntry => inboxEntry_ ?? gpb::InboxEntry.DefaultInstance;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.Message, 3, null, inboxEntry_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 3, inboxEntry_);
        return memoizedSerializedSize = size;
      }
    }

    public static ReadMessageRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ReadMessageRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ReadMessageRequest, Builder> {
      private bool resultIsReadOnly;
      private ReadMessageRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ReadMessageRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ReadMessageRequest PrepareBuilder() {
        if (resultIsReadOnly) { ReadMessageRequest original = result; result = new ReadMessageRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ReadMessageRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ReadMessageRequest DefaultInstanceForType => DefaultInstance;
      public override ReadMessageRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ReadMessageRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.inboxEntry_ != null) result.inboxEntry_ = result.inboxEntry_ == null ? other.inboxEntry_ : gpb::InboxEntry.CreateBuilder(result.inboxEntry_).MergeFrom(other.inboxEntry_).BuildPartial();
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
            case 26: result.inboxEntry_ = input.ReadMessage(result.InboxEntry, extensionRegistry); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetInboxEntry(InboxEntry value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().inboxEntry_ = value; return this; }
    }
  }
}

#endregion Designer generated code
