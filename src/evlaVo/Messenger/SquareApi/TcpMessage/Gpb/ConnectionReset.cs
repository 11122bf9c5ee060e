// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ConnectionReset : pb::GeneratedMessage<ConnectionReset, ConnectionReset.Builder> {
    private ConnectionReset() { }
    public static ConnectionReset DefaultInstance { get; } = new ConnectionReset().MakeReadOnly();
    public override ConnectionReset DefaultInstanceForType => DefaultInstance;
    protected override ConnectionReset ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ConnectionResetDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ConnectionReset, ConnectionReset.Builder> InternalFieldAccessors => MsgFrontend.ConnectionResetFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private ConnectionResetCause? cause_;
    public bool HasCause => cause_ != null;
    public ConnectionResetCause Cause => cause_ ?? gpb::ConnectionResetCause.DUPLICATED_LOGIN;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Enum, 2, null, cause_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Enum, 2, cause_);
        return memoizedSerializedSize = size;
      }
    }

    public static ConnectionReset ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ConnectionReset MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ConnectionReset, Builder> {
      private bool resultIsReadOnly;
      private ConnectionReset result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ConnectionReset cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ConnectionReset PrepareBuilder() {
        if (resultIsReadOnly) { ConnectionReset original = result; result = new ConnectionReset(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ConnectionReset MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ConnectionReset DefaultInstanceForType => DefaultInstance;
      public override ConnectionReset BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ConnectionReset other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.cause_ != null) result.cause_ = other.cause_;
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
            case 16: input.ReadPrimitiveField(pbd::FieldType.Enum, ref result.cause_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetCause(ConnectionResetCause value) { PrepareBuilder().cause_ = value; return this; }
    }
  }
}

#endregion Designer generated code
