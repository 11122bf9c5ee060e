// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class AdminRequest : pb::GeneratedMessage<AdminRequest, AdminRequest.Builder> {
    private AdminRequest() { }
    public static AdminRequest DefaultInstance { get; } = new AdminRequest().MakeReadOnly();
    public override AdminRequest DefaultInstanceForType => DefaultInstance;
    protected override AdminRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.AdminRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<AdminRequest, AdminRequest.Builder> InternalFieldAccessors => MsgFrontend.AdminRequestFieldTable;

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

    private AdminRequest MakeReadOnly() => this;

    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<AdminRequest, Builder> {
      private bool resultIsReadOnly;
      private AdminRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(AdminRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private AdminRequest PrepareBuilder() {
        if (resultIsReadOnly) { AdminRequest original = result; result = new AdminRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override AdminRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override AdminRequest DefaultInstanceForType => DefaultInstance;
      public override AdminRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(AdminRequest other) {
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
