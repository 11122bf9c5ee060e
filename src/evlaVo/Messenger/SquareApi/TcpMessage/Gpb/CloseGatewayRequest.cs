// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class CloseGatewayRequest : pb::GeneratedMessage<CloseGatewayRequest, CloseGatewayRequest.Builder> {
    private CloseGatewayRequest() { }
    public static CloseGatewayRequest DefaultInstance { get; } = new CloseGatewayRequest().MakeReadOnly();
    public override CloseGatewayRequest DefaultInstanceForType => DefaultInstance;
    protected override CloseGatewayRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.CloseGatewayRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<CloseGatewayRequest, CloseGatewayRequest.Builder> InternalFieldAccessors => MsgFrontend.CloseGatewayRequestFieldTable;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        return memoizedSerializedSize = size;
      }
    }

    private CloseGatewayRequest MakeReadOnly() => this;

    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<CloseGatewayRequest, Builder> {
      private bool resultIsReadOnly;
      private CloseGatewayRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(CloseGatewayRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private CloseGatewayRequest PrepareBuilder() {
        if (resultIsReadOnly) { CloseGatewayRequest original = result; result = new CloseGatewayRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override CloseGatewayRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override CloseGatewayRequest DefaultInstanceForType => DefaultInstance;
      public override CloseGatewayRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(CloseGatewayRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          switch (tag) {
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }
    }
  }
}

#endregion Designer generated code
