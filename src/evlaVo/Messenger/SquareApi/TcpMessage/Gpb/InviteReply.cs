// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class InviteReply : pb::GeneratedMessage<InviteReply, InviteReply.Builder> {
    private InviteReply() { }
    public static InviteReply DefaultInstance { get; } = new InviteReply().MakeReadOnly();
    public override InviteReply DefaultInstanceForType => DefaultInstance;
    protected override InviteReply ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.InviteReplyDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<InviteReply, InviteReply.Builder> InternalFieldAccessors => MsgFrontend.InviteReplyFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private Result result_;
    public bool HasResult => result_ != null;
    public Result Result => result_ ?? gpb::Result.DefaultInstance;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? sentTime_;
    public bool HasSentTime => sentTime_ != null;
    public long SentTime => sentTime_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Message, 2, null, result_);
      output.WriteField(pbd::FieldType.Int64, 3, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 4, null, sentTime_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 2, result_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 4, sentTime_);
        return memoizedSerializedSize = size;
      }
    }

    public static InviteReply ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private InviteReply MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<InviteReply, Builder> {
      private bool resultIsReadOnly;
      private InviteReply result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(InviteReply cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private InviteReply PrepareBuilder() {
        if (resultIsReadOnly) { InviteReply original = result; result = new InviteReply(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override InviteReply MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override InviteReply DefaultInstanceForType => DefaultInstance;
      public override InviteReply BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(InviteReply other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.result_ != null) result.result_ = result.result_ == null ? other.result_ : gpb::Result.CreateBuilder(result.result_).MergeFrom(other.result_).BuildPartial();
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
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
            case 18: result.result_ = input.ReadMessage(result.Result, extensionRegistry); break;
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.chatroomId_); break;
            case 32: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.sentTime_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetResult(Result.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder().result_ = builderForValue.Build(); return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetSentTime(long value) { PrepareBuilder().sentTime_ = value; return this; }
    }
  }
}

#endregion Designer generated code
