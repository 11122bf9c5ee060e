// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ForwardOnlineMessageReply : pb::GeneratedMessage<ForwardOnlineMessageReply, ForwardOnlineMessageReply.Builder> {
    private ForwardOnlineMessageReply() { }
    public static ForwardOnlineMessageReply DefaultInstance { get; } = new ForwardOnlineMessageReply().MakeReadOnly();
    public override ForwardOnlineMessageReply DefaultInstanceForType => DefaultInstance;
    protected override ForwardOnlineMessageReply ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ForwardOnlineMessageReplyDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ForwardOnlineMessageReply, ForwardOnlineMessageReply.Builder> InternalFieldAccessors => MsgFrontend.ForwardOnlineMessageReplyFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private bool? markAsRead_;
    public bool HasMarkAsRead => markAsRead_ != null;
    public bool MarkAsRead => markAsRead_ ?? false;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.Bool, 3, null, markAsRead_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Bool, 3, markAsRead_);
        return memoizedSerializedSize = size;
      }
    }

    public static ForwardOnlineMessageReply ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ForwardOnlineMessageReply MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ForwardOnlineMessageReply, Builder> {
      private bool resultIsReadOnly;
      private ForwardOnlineMessageReply result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ForwardOnlineMessageReply cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ForwardOnlineMessageReply PrepareBuilder() {
        if (resultIsReadOnly) { ForwardOnlineMessageReply original = result; result = new ForwardOnlineMessageReply(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ForwardOnlineMessageReply MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ForwardOnlineMessageReply DefaultInstanceForType => DefaultInstance;
      public override ForwardOnlineMessageReply BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ForwardOnlineMessageReply other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.markAsRead_ != null) result.markAsRead_ = other.markAsRead_;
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
            case 24: input.ReadPrimitiveField(pbd::FieldType.Bool, ref result.markAsRead_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetMarkAsRead(bool value) { PrepareBuilder().markAsRead_ = value; return this; }
    }
  }
}

#endregion Designer generated code
