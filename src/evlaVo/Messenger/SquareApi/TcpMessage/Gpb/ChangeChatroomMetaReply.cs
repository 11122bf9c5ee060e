// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ChangeChatroomMetaReply : pb::GeneratedMessage<ChangeChatroomMetaReply, ChangeChatroomMetaReply.Builder> {
    private ChangeChatroomMetaReply() { }
    public static ChangeChatroomMetaReply DefaultInstance { get; } = new ChangeChatroomMetaReply().MakeReadOnly();
    public override ChangeChatroomMetaReply DefaultInstanceForType => DefaultInstance;
    protected override ChangeChatroomMetaReply ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ChangeChatroomMetaReplyDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ChangeChatroomMetaReply, ChangeChatroomMetaReply.Builder> InternalFieldAccessors => MsgFrontend.ChangeChatroomMetaReplyFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private Result result_;
    public bool HasResult => result_ != null;
    public Result Result => result_ ?? gpb::Result.DefaultInstance;

    private long? changeTimeMillis_;
    public bool HasChangeTimeMillis => changeTimeMillis_ != null;
    public long ChangeTimeMillis => changeTimeMillis_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Message, 2, null, result_);
      output.WriteField(pbd::FieldType.Int64, 3, null, changeTimeMillis_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 2, result_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, changeTimeMillis_);
        return memoizedSerializedSize = size;
      }
    }

    public static ChangeChatroomMetaReply ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ChangeChatroomMetaReply MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ChangeChatroomMetaReply, Builder> {
      private bool resultIsReadOnly;
      private ChangeChatroomMetaReply result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ChangeChatroomMetaReply cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ChangeChatroomMetaReply PrepareBuilder() {
        if (resultIsReadOnly) { ChangeChatroomMetaReply original = result; result = new ChangeChatroomMetaReply(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ChangeChatroomMetaReply MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ChangeChatroomMetaReply DefaultInstanceForType => DefaultInstance;
      public override ChangeChatroomMetaReply BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ChangeChatroomMetaReply other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.result_ != null) result.result_ = result.result_ == null ? other.result_ : gpb::Result.CreateBuilder(result.result_).MergeFrom(other.result_).BuildPartial();
        if (other.changeTimeMillis_ != null) result.changeTimeMillis_ = other.changeTimeMillis_;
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
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.changeTimeMillis_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetResult(Result.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder().result_ = builderForValue.Build(); return this; }

      public Builder SetChangeTimeMillis(long value) { PrepareBuilder().changeTimeMillis_ = value; return this; }
    }
  }
}

#endregion Designer generated code
