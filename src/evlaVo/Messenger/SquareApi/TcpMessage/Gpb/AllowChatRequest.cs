// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class AllowChatRequest : pb::GeneratedMessage<AllowChatRequest, AllowChatRequest.Builder> {
    private AllowChatRequest() { }
    public static AllowChatRequest DefaultInstance { get; } = new AllowChatRequest().MakeReadOnly();
    public override AllowChatRequest DefaultInstanceForType => DefaultInstance;
    protected override AllowChatRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.AllowChatRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<AllowChatRequest, AllowChatRequest.Builder> InternalFieldAccessors => MsgFrontend.AllowChatRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private bool? isAutoAllow_;
    public bool HasIsAutoAllow => isAutoAllow_ != null;
    public bool IsAutoAllow => isAutoAllow_ ?? false;

    private int? maxCount_;
    public bool HasMaxCount => maxCount_ != null;
    public int MaxCount => maxCount_ ?? 0;

    private bool? needReadAck_;
    public bool HasNeedReadAck => needReadAck_ != null;
    public bool NeedReadAck => needReadAck_ ?? false;

    private bool? needOrderedChatroomMemberList_;
    public bool HasNeedOrderedChatroomMemberList => needOrderedChatroomMemberList_ != null;
    public bool NeedOrderedChatroomMemberList => needOrderedChatroomMemberList_ ?? false;

    private bool? needChatroomMeta_;
    public bool HasNeedChatroomMeta => needChatroomMeta_ != null;
    public bool NeedChatroomMeta => needChatroomMeta_ ?? false;

    private long? lastReadAckTimestamp_;
    public bool HasLastReadAckTimestamp => lastReadAckTimestamp_ != null;
    public long LastReadAckTimestamp => lastReadAckTimestamp_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.Bool, 3, null, isAutoAllow_);
      output.WriteField(pbd::FieldType.Int32, 4, null, maxCount_);
      output.WriteField(pbd::FieldType.Bool, 5, null, needReadAck_);
      output.WriteField(pbd::FieldType.Bool, 6, null, needOrderedChatroomMemberList_);
      output.WriteField(pbd::FieldType.Bool, 7, null, needChatroomMeta_);
      output.WriteField(pbd::FieldType.Int64, 8, null, lastReadAckTimestamp_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Bool, 3, isAutoAllow_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int32, 4, maxCount_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Bool, 5, needReadAck_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Bool, 6, needOrderedChatroomMemberList_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Bool, 7, needChatroomMeta_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 8, lastReadAckTimestamp_);
        return memoizedSerializedSize = size;
      }
    }

    public static AllowChatRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private AllowChatRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<AllowChatRequest, Builder> {
      private bool resultIsReadOnly;
      private AllowChatRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(AllowChatRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private AllowChatRequest PrepareBuilder() {
        if (resultIsReadOnly) { AllowChatRequest original = result; result = new AllowChatRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override AllowChatRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override AllowChatRequest DefaultInstanceForType => DefaultInstance;
      public override AllowChatRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(AllowChatRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.isAutoAllow_ != null) result.isAutoAllow_ = other.isAutoAllow_;
        if (other.maxCount_ != null) result.maxCount_ = other.maxCount_;
        if (other.needReadAck_ != null) result.needReadAck_ = other.needReadAck_;
        if (other.needOrderedChatroomMemberList_ != null) result.needOrderedChatroomMemberList_ = other.needOrderedChatroomMemberList_;
        if (other.needChatroomMeta_ != null) result.needChatroomMeta_ = other.needChatroomMeta_;
        if (other.lastReadAckTimestamp_ != null) result.lastReadAckTimestamp_ = other.lastReadAckTimestamp_;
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
            case 24: input.ReadPrimitiveField(pbd::FieldType.Bool, ref result.isAutoAllow_); break;
            case 32: input.ReadPrimitiveField(pbd::FieldType.Int32, ref result.maxCount_); break;
            case 40: input.ReadPrimitiveField(pbd::FieldType.Bool, ref result.needReadAck_); break;
            case 48: input.ReadPrimitiveField(pbd::FieldType.Bool, ref result.needOrderedChatroomMemberList_); break;
            case 56: input.ReadPrimitiveField(pbd::FieldType.Bool, ref result.needChatroomMeta_); break;
            case 64: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.lastReadAckTimestamp_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetIsAutoAllow(bool value) { PrepareBuilder().isAutoAllow_ = value; return this; }

      public Builder SetMaxCount(int value) { PrepareBuilder().maxCount_ = value; return this; }

      public Builder SetNeedReadAck(bool value) { PrepareBuilder().needReadAck_ = value; return this; }

      public Builder SetNeedOrderedChatroomMemberList(bool value) { PrepareBuilder().needOrderedChatroomMemberList_ = value; return this; }

      public Builder SetNeedChatroomMeta(bool value) { PrepareBuilder().needChatroomMeta_ = value; return this; }

      public Builder SetLastReadAckTimestamp(long value) { PrepareBuilder().lastReadAckTimestamp_ = value; return this; }
    }
  }
}

#endregion Designer generated code
