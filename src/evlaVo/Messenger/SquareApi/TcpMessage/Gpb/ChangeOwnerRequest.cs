// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ChangeOwnerRequest : pb::GeneratedMessage<ChangeOwnerRequest, ChangeOwnerRequest.Builder> {
    private ChangeOwnerRequest() { }
    public static ChangeOwnerRequest DefaultInstance { get; } = new ChangeOwnerRequest().MakeReadOnly();
    public override ChangeOwnerRequest DefaultInstanceForType => DefaultInstance;
    protected override ChangeOwnerRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ChangeOwnerRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ChangeOwnerRequest, ChangeOwnerRequest.Builder> InternalFieldAccessors => MsgFrontend.ChangeOwnerRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? newOwner_;
    public bool HasNewOwner => newOwner_ != null;
    public long NewOwner => newOwner_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 3, null, newOwner_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, newOwner_);
        return memoizedSerializedSize = size;
      }
    }

    public static ChangeOwnerRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ChangeOwnerRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ChangeOwnerRequest, Builder> {
      private bool resultIsReadOnly;
      private ChangeOwnerRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ChangeOwnerRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ChangeOwnerRequest PrepareBuilder() {
        if (resultIsReadOnly) { ChangeOwnerRequest original = result; result = new ChangeOwnerRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ChangeOwnerRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ChangeOwnerRequest DefaultInstanceForType => DefaultInstance;
      public override ChangeOwnerRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ChangeOwnerRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.newOwner_ != null) result.newOwner_ = other.newOwner_;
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
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.newOwner_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetNewOwner(long value) { PrepareBuilder().newOwner_ = value; return this; }
    }
  }
}

#endregion Designer generated code
