// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ImportantMessageRequest : pb::GeneratedMessage<ImportantMessageRequest, ImportantMessageRequest.Builder> {
    private ImportantMessageRequest() { }
    public static ImportantMessageRequest DefaultInstance { get; } = new ImportantMessageRequest().MakeReadOnly();
    public override ImportantMessageRequest DefaultInstanceForType => DefaultInstance;
    protected override ImportantMessageRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ImportantMessageRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ImportantMessageRequest, ImportantMessageRequest.Builder> InternalFieldAccessors => MsgFrontend.ImportantMessageRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private ImportantMessageRequestType? requestType_;
    public bool HasRequestType => requestType_ != null;
    public ImportantMessageRequestType RequestType => requestType_ ?? gpb::ImportantMessageRequestType.REGIST;

    private long? userId_;
    public bool HasUserId => userId_ != null;
    public long UserId => userId_ ?? 0L;

    private long? deviceId_;
    public bool HasDeviceId => deviceId_ != null;
    public long DeviceId => deviceId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? msgId_;
    public bool HasMsgId => msgId_ != null;
    public long MsgId => msgId_ ?? 0L;

    private string msgInfo_;
    public bool HasMsgInfo => msgInfo_ != null;
    public string MsgInfo => msgInfo_ ?? "";

    private long? msgSentTime_;
    public bool HasMsgSentTime => msgSentTime_ != null;
    public long MsgSentTime => msgSentTime_ ?? 0L;

    private long? alarmTime_;
    public bool HasAlarmTime => alarmTime_ != null;
    public long AlarmTime => alarmTime_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Enum, 2, null, requestType_);
      output.WriteField(pbd::FieldType.Int64, 3, null, userId_);
      output.WriteField(pbd::FieldType.Int64, 4, null, deviceId_);
      output.WriteField(pbd::FieldType.Int64, 5, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 6, null, msgId_);
      output.WriteField(pbd::FieldType.String, 7, null, msgInfo_);
      output.WriteField(pbd::FieldType.Int64, 8, null, msgSentTime_);
      output.WriteField(pbd::FieldType.Int64, 9, null, alarmTime_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Enum, 2, requestType_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, userId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 4, deviceId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 5, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 6, msgId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 7, msgInfo_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 8, msgSentTime_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 9, alarmTime_);
        return memoizedSerializedSize = size;
      }
    }

    public static ImportantMessageRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ImportantMessageRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ImportantMessageRequest, Builder> {
      private bool resultIsReadOnly;
      private ImportantMessageRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ImportantMessageRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ImportantMessageRequest PrepareBuilder() {
        if (resultIsReadOnly) { ImportantMessageRequest original = result; result = new ImportantMessageRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ImportantMessageRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ImportantMessageRequest DefaultInstanceForType => DefaultInstance;
      public override ImportantMessageRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ImportantMessageRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.requestType_ != null) result.requestType_ = other.requestType_;
        if (other.userId_ != null) result.userId_ = other.userId_;
        if (other.deviceId_ != null) result.deviceId_ = other.deviceId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.msgId_ != null) result.msgId_ = other.msgId_;
        if (other.msgInfo_ != null) result.msgInfo_ = other.msgInfo_;
        if (other.msgSentTime_ != null) result.msgSentTime_ = other.msgSentTime_;
        if (other.alarmTime_ != null) result.alarmTime_ = other.alarmTime_;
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
            case 16: input.ReadPrimitiveField(pbd::FieldType.Enum, ref result.requestType_); break;
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.userId_); break;
            case 32: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.deviceId_); break;
            case 40: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.chatroomId_); break;
            case 48: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.msgId_); break;
            case 58: input.ReadPrimitiveField(pbd::FieldType.String, ref result.msgInfo_); break;
            case 64: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.msgSentTime_); break;
            case 72: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.alarmTime_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetRequestType(ImportantMessageRequestType value) { PrepareBuilder().requestType_ = value; return this; }

      public Builder SetUserId(long value) { PrepareBuilder().userId_ = value; return this; }

      public Builder SetDeviceId(long value) { PrepareBuilder().deviceId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetMsgId(long value) { PrepareBuilder().msgId_ = value; return this; }

      public Builder SetMsgInfo(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().msgInfo_ = value; return this; }

      public Builder SetMsgSentTime(long value) { PrepareBuilder().msgSentTime_ = value; return this; }

      public Builder SetAlarmTime(long value) { PrepareBuilder().alarmTime_ = value; return this; }
    }
  }
}

#endregion Designer generated code
