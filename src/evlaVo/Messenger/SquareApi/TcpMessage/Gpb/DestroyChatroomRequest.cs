// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class DestroyChatroomRequest : pb::GeneratedMessage<DestroyChatroomRequest, DestroyChatroomRequest.Builder> {
    private DestroyChatroomRequest() { }
    public static DestroyChatroomRequest DefaultInstance { get; } = new DestroyChatroomRequest().MakeReadOnly();
    public override DestroyChatroomRequest DefaultInstanceForType => DefaultInstance;
    protected override DestroyChatroomRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.DestroyChatroomRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<DestroyChatroomRequest, DestroyChatroomRequest.Builder> InternalFieldAccessors => MsgFrontend.DestroyChatroomRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? deviceId_;
    public bool HasDeviceId => deviceId_ != null;
    public long DeviceId => deviceId_ ?? 0L;

    private long? userId_;
    public bool HasUserId => userId_ != null;
    public long UserId => userId_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 3, null, deviceId_);
      output.WriteField(pbd::FieldType.Int64, 4, null, userId_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, deviceId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 4, userId_);
        return memoizedSerializedSize = size;
      }
    }

    public static DestroyChatroomRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private DestroyChatroomRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<DestroyChatroomRequest, Builder> {
      private bool resultIsReadOnly;
      private DestroyChatroomRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(DestroyChatroomRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private DestroyChatroomRequest PrepareBuilder() {
        if (resultIsReadOnly) { DestroyChatroomRequest original = result; result = new DestroyChatroomRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override DestroyChatroomRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override DestroyChatroomRequest DefaultInstanceForType => DefaultInstance;
      public override DestroyChatroomRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(DestroyChatroomRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.deviceId_ != null) result.deviceId_ = other.deviceId_;
        if (other.userId_ != null) result.userId_ = other.userId_;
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
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.deviceId_); break;
            case 32: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.userId_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetDeviceId(long value) { PrepareBuilder().deviceId_ = value; return this; }

      public Builder SetUserId(long value) { PrepareBuilder().userId_ = value; return this; }
    }
  }
}

#endregion Designer generated code
