// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class GetAllUnreadMessageRequest : pb::GeneratedMessage<GetAllUnreadMessageRequest, GetAllUnreadMessageRequest.Builder> {
    private GetAllUnreadMessageRequest() { }
    public static GetAllUnreadMessageRequest DefaultInstance { get; } = new GetAllUnreadMessageRequest().MakeReadOnly();
    public override GetAllUnreadMessageRequest DefaultInstanceForType => DefaultInstance;
    protected override GetAllUnreadMessageRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.GetAllUnreadMessageRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<GetAllUnreadMessageRequest, GetAllUnreadMessageRequest.Builder> InternalFieldAccessors => MsgFrontend.GetAllUnreadMessageRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        return memoizedSerializedSize = size;
      }
    }

    public static GetAllUnreadMessageRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private GetAllUnreadMessageRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<GetAllUnreadMessageRequest, Builder> {
      private bool resultIsReadOnly;
      private GetAllUnreadMessageRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(GetAllUnreadMessageRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private GetAllUnreadMessageRequest PrepareBuilder() {
        if (resultIsReadOnly) { GetAllUnreadMessageRequest original = result; result = new GetAllUnreadMessageRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override GetAllUnreadMessageRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override GetAllUnreadMessageRequest DefaultInstanceForType => DefaultInstance;
      public override GetAllUnreadMessageRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(GetAllUnreadMessageRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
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
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }
    }
  }
}

#endregion Designer generated code
