// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class GetAllReadAckRequest : pb::GeneratedMessage<GetAllReadAckRequest, GetAllReadAckRequest.Builder> {
    private GetAllReadAckRequest() { }
    public static GetAllReadAckRequest DefaultInstance { get; } = new GetAllReadAckRequest().MakeReadOnly();
    public override GetAllReadAckRequest DefaultInstanceForType => DefaultInstance;
    protected override GetAllReadAckRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.GetAllReadAckRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<GetAllReadAckRequest, GetAllReadAckRequest.Builder> InternalFieldAccessors => MsgFrontend.GetAllReadAckRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? lastReadAckTimestamp_;
    public bool HasLastReadAckTimestamp => lastReadAckTimestamp_ != null;
    public long LastReadAckTimestamp => lastReadAckTimestamp_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, lastReadAckTimestamp_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, lastReadAckTimestamp_);
        return memoizedSerializedSize = size;
      }
    }

    public static GetAllReadAckRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private GetAllReadAckRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<GetAllReadAckRequest, Builder> {
      private bool resultIsReadOnly;
      private GetAllReadAckRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(GetAllReadAckRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private GetAllReadAckRequest PrepareBuilder() {
        if (resultIsReadOnly) { GetAllReadAckRequest original = result; result = new GetAllReadAckRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override GetAllReadAckRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override GetAllReadAckRequest DefaultInstanceForType => DefaultInstance;
      public override GetAllReadAckRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(GetAllReadAckRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.lastReadAckTimestamp_ != null) result.lastReadAckTimestamp_ = other.lastReadAckTimestamp_;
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
            case 16: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.lastReadAckTimestamp_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetLastReadAckTimestamp(long value) { PrepareBuilder().lastReadAckTimestamp_ = value; return this; }
    }
  }
}

#endregion Designer generated code
