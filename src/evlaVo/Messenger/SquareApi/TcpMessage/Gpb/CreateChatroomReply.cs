// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class CreateChatroomReply : pb::GeneratedMessage<CreateChatroomReply, CreateChatroomReply.Builder> {
    private CreateChatroomReply() { }
    public static CreateChatroomReply DefaultInstance { get; } = new CreateChatroomReply().MakeReadOnly();
    public override CreateChatroomReply DefaultInstanceForType => DefaultInstance;
    protected override CreateChatroomReply ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.CreateChatroomReplyDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<CreateChatroomReply, CreateChatroomReply.Builder> InternalFieldAccessors => MsgFrontend.CreateChatroomReplyFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private Result result_;
    public bool HasResult => result_ != null;
    public Result Result => result_ ?? gpb::Result.DefaultInstance;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? ownerUserId_;
    public bool HasOwnerUserId => ownerUserId_ != null;
    public long OwnerUserId => ownerUserId_ ?? 0L;

    private long? createTimeMillis_;
    public bool HasCreateTimeMillis => createTimeMillis_ != null;
    public long CreateTimeMillis => createTimeMillis_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Message, 2, null, result_);
      output.WriteField(pbd::FieldType.Int64, 3, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 4, null, ownerUserId_);
      output.WriteField(pbd::FieldType.Int64, 5, null, createTimeMillis_);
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
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 4, ownerUserId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 5, createTimeMillis_);
        return memoizedSerializedSize = size;
      }
    }

    public static CreateChatroomReply ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private CreateChatroomReply MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<CreateChatroomReply, Builder> {
      private bool resultIsReadOnly;
      private CreateChatroomReply result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(CreateChatroomReply cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private CreateChatroomReply PrepareBuilder() {
        if (resultIsReadOnly) { CreateChatroomReply original = result; result = new CreateChatroomReply(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override CreateChatroomReply MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override CreateChatroomReply DefaultInstanceForType => DefaultInstance;
      public override CreateChatroomReply BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(CreateChatroomReply other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.result_ != null) result.result_ = result.result_ == null ? other.result_ : gpb::Result.CreateBuilder(result.result_).MergeFrom(other.result_).BuildPartial();
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.ownerUserId_ != null) result.ownerUserId_ = other.ownerUserId_;
        if (other.createTimeMillis_ != null) result.createTimeMillis_ = other.createTimeMillis_;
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
            case 32: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.ownerUserId_); break;
            case 40: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.createTimeMillis_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetResult(Result.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder().result_ = builderForValue.Build(); return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetOwnerUserId(long value) { PrepareBuilder().ownerUserId_ = value; return this; }

      public Builder SetCreateTimeMillis(long value) { PrepareBuilder().createTimeMillis_ = value; return this; }
    }
  }
}

#endregion Designer generated code
