// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ChangeActiveConnectionRequest : pb::GeneratedMessage<ChangeActiveConnectionRequest, ChangeActiveConnectionRequest.Builder> {
    private ChangeActiveConnectionRequest() { }
    public static ChangeActiveConnectionRequest DefaultInstance { get; } = new ChangeActiveConnectionRequest().MakeReadOnly();
    public override ChangeActiveConnectionRequest DefaultInstanceForType => DefaultInstance;
    protected override ChangeActiveConnectionRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ChangeActiveConnectionRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ChangeActiveConnectionRequest, ChangeActiveConnectionRequest.Builder> InternalFieldAccessors => MsgFrontend.ChangeActiveConnectionRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private bool? isActive_;
    public bool HasIsActive => isActive_ != null;
    public bool IsActive => isActive_ ?? false;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Bool, 2, null, isActive_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Bool, 2, isActive_);
        return memoizedSerializedSize = size;
      }
    }

    public static ChangeActiveConnectionRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ChangeActiveConnectionRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ChangeActiveConnectionRequest, Builder> {
      private bool resultIsReadOnly;
      private ChangeActiveConnectionRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ChangeActiveConnectionRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ChangeActiveConnectionRequest PrepareBuilder() {
        if (resultIsReadOnly) { ChangeActiveConnectionRequest original = result; result = new ChangeActiveConnectionRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ChangeActiveConnectionRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ChangeActiveConnectionRequest DefaultInstanceForType => DefaultInstance;
      public override ChangeActiveConnectionRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ChangeActiveConnectionRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.isActive_ != null) result.isActive_ = other.isActive_;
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
            case 16: input.ReadPrimitiveField(pbd::FieldType.Bool, ref result.isActive_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetIsActive(bool value) { PrepareBuilder().isActive_ = value; return this; }
    }
  }
}

#endregion Designer generated code
