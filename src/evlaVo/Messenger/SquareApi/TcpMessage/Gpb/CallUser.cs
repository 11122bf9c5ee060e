// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class CallUser : pb::GeneratedMessage<CallUser, CallUser.Builder> {
    private CallUser() { }
    public static CallUser DefaultInstance { get; } = new CallUser().MakeReadOnly();
    public override CallUser DefaultInstanceForType => DefaultInstance;
    protected override CallUser ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.CallUserDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<CallUser, CallUser.Builder> InternalFieldAccessors => MsgFrontend.CallUserFieldTable;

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

    private CallUser MakeReadOnly() => this;

    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<CallUser, Builder> {
      private bool resultIsReadOnly;
      private CallUser result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(CallUser cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private CallUser PrepareBuilder() {
        if (resultIsReadOnly) { CallUser original = result; result = new CallUser(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override CallUser MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override CallUser DefaultInstanceForType => DefaultInstance;
      public override CallUser BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(CallUser other) {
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
