// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ReserveChatRequest : pb::GeneratedMessage<ReserveChatRequest, ReserveChatRequest.Builder> {
    private ReserveChatRequest() { }
    public static ReserveChatRequest DefaultInstance { get; } = new ReserveChatRequest().MakeReadOnly();
    public override ReserveChatRequest DefaultInstanceForType => DefaultInstance;
    protected override ReserveChatRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ReserveChatRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ReserveChatRequest, ReserveChatRequest.Builder> InternalFieldAccessors => MsgFrontend.ReserveChatRequestFieldTable;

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

    private ReserveChatRequest MakeReadOnly() => this;

    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ReserveChatRequest, Builder> {
      private bool resultIsReadOnly;
      private ReserveChatRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ReserveChatRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ReserveChatRequest PrepareBuilder() {
        if (resultIsReadOnly) { ReserveChatRequest original = result; result = new ReserveChatRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ReserveChatRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ReserveChatRequest DefaultInstanceForType => DefaultInstance;
      public override ReserveChatRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ReserveChatRequest other) {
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
