// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class RemoveMemberReply : pb::GeneratedMessage<RemoveMemberReply, RemoveMemberReply.Builder> {
    private RemoveMemberReply() { }
    public static RemoveMemberReply DefaultInstance { get; } = new RemoveMemberReply().MakeReadOnly();
    public override RemoveMemberReply DefaultInstanceForType => DefaultInstance;
    protected override RemoveMemberReply ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.RemoveMemberReplyDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<RemoveMemberReply, RemoveMemberReply.Builder> InternalFieldAccessors => MsgFrontend.RemoveMemberReplyFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private Result result_;
    public bool HasResult => result_ != null;
    public Result Result => result_ ?? gpb::Result.DefaultInstance;

    private long? sentTime_;
    public bool HasSentTime => sentTime_ != null;
    public long SentTime => sentTime_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Message, 2, null, result_);
      output.WriteField(pbd::FieldType.Int64, 3, null, sentTime_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 2, result_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, sentTime_);
        return memoizedSerializedSize = size;
      }
    }

    public static RemoveMemberReply ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private RemoveMemberReply MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<RemoveMemberReply, Builder> {
      private bool resultIsReadOnly;
      private RemoveMemberReply result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(RemoveMemberReply cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private RemoveMemberReply PrepareBuilder() {
        if (resultIsReadOnly) { RemoveMemberReply original = result; result = new RemoveMemberReply(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override RemoveMemberReply MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override RemoveMemberReply DefaultInstanceForType => DefaultInstance;
      public override RemoveMemberReply BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(RemoveMemberReply other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.result_ != null) result.result_ = result.result_ == null ? other.result_ : gpb::Result.CreateBuilder(result.result_).MergeFrom(other.result_).BuildPartial();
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
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.sentTime_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetResult(Result.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder().result_ = builderForValue.Build(); return this; }

      public Builder SetSentTime(long value) { PrepareBuilder().sentTime_ = value; return this; }
    }
  }
}

#endregion Designer generated code
