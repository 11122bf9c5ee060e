// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ImportantMessageReply : pb::GeneratedMessage<ImportantMessageReply, ImportantMessageReply.Builder> {
    private ImportantMessageReply() { }
    public static ImportantMessageReply DefaultInstance { get; } = new ImportantMessageReply().MakeReadOnly();
    public override ImportantMessageReply DefaultInstanceForType => DefaultInstance;
    protected override ImportantMessageReply ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ImportantMessageReplyDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ImportantMessageReply, ImportantMessageReply.Builder> InternalFieldAccessors => MsgFrontend.ImportantMessageReplyFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private Result result_;
    public bool HasResult => result_ != null;
    public Result Result => result_ ?? gpb::Result.DefaultInstance;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Message, 2, null, result_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 2, result_);
        return memoizedSerializedSize = size;
      }
    }

    public static ImportantMessageReply ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ImportantMessageReply MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ImportantMessageReply, Builder> {
      private bool resultIsReadOnly;
      private ImportantMessageReply result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ImportantMessageReply cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ImportantMessageReply PrepareBuilder() {
        if (resultIsReadOnly) { ImportantMessageReply original = result; result = new ImportantMessageReply(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ImportantMessageReply MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ImportantMessageReply DefaultInstanceForType => DefaultInstance;
      public override ImportantMessageReply BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ImportantMessageReply other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.result_ != null) result.result_ = result.result_ == null ? other.result_ : gpb::Result.CreateBuilder(result.result_).MergeFrom(other.result_).BuildPartial();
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
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetResult(Result.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder().result_ = builderForValue.Build(); return this; }
    }
  }
}

#endregion Designer generated code
