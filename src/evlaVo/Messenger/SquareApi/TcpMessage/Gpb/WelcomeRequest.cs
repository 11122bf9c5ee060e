// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class WelcomeRequest : pb::GeneratedMessage<WelcomeRequest, WelcomeRequest.Builder> {
    private WelcomeRequest() { }
    public static WelcomeRequest DefaultInstance { get; } = new WelcomeRequest().MakeReadOnly();
    public override WelcomeRequest DefaultInstanceForType => DefaultInstance;
    protected override WelcomeRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.WelcomeRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<WelcomeRequest, WelcomeRequest.Builder> InternalFieldAccessors => MsgFrontend.WelcomeRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? userId_;
    public bool HasUserId => userId_ != null;
    public long UserId => userId_ ?? 0L;

    private long? botUserId_;
    public bool HasBotUserId => botUserId_ != null;
    public long BotUserId => botUserId_ ?? 0L;

    private long? deviceId_;
    public bool HasDeviceId => deviceId_ != null;
    public long DeviceId => deviceId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? sentTime_;
    public bool HasSentTime => sentTime_ != null;
    public long SentTime => sentTime_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, userId_);
      output.WriteField(pbd::FieldType.Int64, 3, null, botUserId_);
      output.WriteField(pbd::FieldType.Int64, 4, null, deviceId_);
      output.WriteField(pbd::FieldType.Int64, 5, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 6, null, sentTime_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, userId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, botUserId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 4, deviceId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 5, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 6, sentTime_);
        return memoizedSerializedSize = size;
      }
    }

    private WelcomeRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<WelcomeRequest, Builder> {
      private bool resultIsReadOnly;
      private WelcomeRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(WelcomeRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private WelcomeRequest PrepareBuilder() {
        if (resultIsReadOnly) { WelcomeRequest original = result; result = new WelcomeRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override WelcomeRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override WelcomeRequest DefaultInstanceForType => DefaultInstance;
      public override WelcomeRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(WelcomeRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.userId_ != null) result.userId_ = other.userId_;
        if (other.botUserId_ != null) result.botUserId_ = other.botUserId_;
        if (other.deviceId_ != null) result.deviceId_ = other.deviceId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.sentTime_ != null) result.sentTime_ = other.sentTime_;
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
            case 16: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.userId_); break;
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.botUserId_); break;
            case 32: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.deviceId_); break;
            case 40: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.chatroomId_); break;
            case 48: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.sentTime_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetUserId(long value) { PrepareBuilder().userId_ = value; return this; }

      public Builder SetBotUserId(long value) { PrepareBuilder().botUserId_ = value; return this; }

      public Builder SetDeviceId(long value) { PrepareBuilder().deviceId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetSentTime(long value) { PrepareBuilder().sentTime_ = value; return this; }
    }
  }
}

#endregion Designer generated code
