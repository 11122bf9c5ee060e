// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ClientEchoReply : pb::GeneratedMessage<ClientEchoReply, ClientEchoReply.Builder> {
    private ClientEchoReply() { }
    public static ClientEchoReply DefaultInstance { get; } = new ClientEchoReply().MakeReadOnly();
    public override ClientEchoReply DefaultInstanceForType => DefaultInstance;
    protected override ClientEchoReply ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ClientEchoReplyDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ClientEchoReply, ClientEchoReply.Builder> InternalFieldAccessors => MsgFrontend.ClientEchoReplyFieldTable;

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

    public static ClientEchoReply ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ClientEchoReply MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ClientEchoReply, Builder> {
      private bool resultIsReadOnly;
      private ClientEchoReply result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ClientEchoReply cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ClientEchoReply PrepareBuilder() {
        if (resultIsReadOnly) { ClientEchoReply original = result; result = new ClientEchoReply(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ClientEchoReply MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ClientEchoReply DefaultInstanceForType => DefaultInstance;
      public override ClientEchoReply BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ClientEchoReply other) {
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
