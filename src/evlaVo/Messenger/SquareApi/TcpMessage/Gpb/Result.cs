// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class Result : pb::GeneratedMessage<Result, Result.Builder> {
    private Result() { }
    public static Result DefaultInstance { get; } = new Result().MakeReadOnly();
    public override Result DefaultInstanceForType => DefaultInstance;
    protected override Result ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ResultDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<Result, Result.Builder> InternalFieldAccessors => MsgFrontend.ResultFieldTable;

    private int? code_;
    public bool HasCode => code_ != null;
    public int Code => code_ ?? 0;

    private string msg_;
    public bool HasMsg => msg_ != null;
    public string Msg => msg_ ?? "";

    private WrongReceiverDetail wrongReceiverDetail_;
    public bool HasWrongReceiverDetail => wrongReceiverDetail_ != null;
    public WrongReceiverDetail WrongReceiverDetail => wrongReceiverDetail_;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int32, 1, null, code_);
      output.WriteField(pbd::FieldType.String, 2, null, msg_);
      output.WriteField(pbd::FieldType.Message, 3, null, wrongReceiverDetail_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int32, 1, code_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 2, msg_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 3, wrongReceiverDetail_);
        return memoizedSerializedSize = size;
      }
    }

    private Result MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();
    public static Builder CreateBuilder(Result prototype) => new Builder(prototype);

    public sealed class Builder : pb::GeneratedBuilder<Result, Builder> {
      private bool resultIsReadOnly;
      private Result result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(Result cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private Result PrepareBuilder() {
        if (resultIsReadOnly) { Result original = result; result = new Result(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override Result MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override Result DefaultInstanceForType => DefaultInstance;
      public override Result BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(Result other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.code_ != null) result.code_ = other.code_;
        if (other.msg_ != null) result.msg_ = other.msg_;
        if (other.wrongReceiverDetail_ != null) result.wrongReceiverDetail_ = result.wrongReceiverDetail_ == null ? other.wrongReceiverDetail_ : gpb::WrongReceiverDetail.CreateBuilder(result.wrongReceiverDetail_).MergeFrom(other.wrongReceiverDetail_).BuildPartial();
        MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          switch (tag) {
            case 8: input.ReadPrimitiveField(pbd::FieldType.Int32, ref result.code_); break;
            case 18: input.ReadPrimitiveField(pbd::FieldType.String, ref result.msg_); break;
            case 26: result.wrongReceiverDetail_ = input.ReadMessage(gpb::WrongReceiverDetail.DefaultInstance, extensionRegistry); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetCode(int value) { PrepareBuilder().code_ = value; return this; }
    }
  }
}

#endregion Designer generated code
