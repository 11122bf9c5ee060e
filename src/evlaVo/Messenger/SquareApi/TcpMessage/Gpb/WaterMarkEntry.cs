// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class WaterMarkEntry : pb::GeneratedMessage<WaterMarkEntry, WaterMarkEntry.Builder> {
    private WaterMarkEntry() { }
    public static WaterMarkEntry DefaultInstance { get; } = new WaterMarkEntry().MakeReadOnly();
    public override WaterMarkEntry DefaultInstanceForType => DefaultInstance;
    protected override WaterMarkEntry ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.WaterMarkEntryDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<WaterMarkEntry, WaterMarkEntry.Builder> InternalFieldAccessors => MsgFrontend.WaterMarkEntryFieldTable;

    private long? userId_;
    public bool HasUserId => userId_ != null;
    public long UserId => userId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? msgId_;
    public bool HasMsgId => msgId_ != null;
    public long MsgId => msgId_ ?? 0L;

    private long? timestamp_;
    public bool HasTimestamp => timestamp_ != null;
    public long Timestamp => timestamp_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, userId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 3, null, msgId_);
      output.WriteField(pbd::FieldType.Int64, 4, null, timestamp_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, userId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, msgId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 4, timestamp_);
        return memoizedSerializedSize = size;
      }
    }

    private WaterMarkEntry MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<WaterMarkEntry, Builder> {
      private bool resultIsReadOnly;
      private WaterMarkEntry result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(WaterMarkEntry cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private WaterMarkEntry PrepareBuilder() {
        if (resultIsReadOnly) { WaterMarkEntry original = result; result = new WaterMarkEntry(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override WaterMarkEntry MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override WaterMarkEntry DefaultInstanceForType => DefaultInstance;
      public override WaterMarkEntry BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(WaterMarkEntry other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.userId_ != null) result.userId_ = other.userId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.msgId_ != null) result.msgId_ = other.msgId_;
        if (other.timestamp_ != null) result.timestamp_ = other.timestamp_;
        MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          switch (tag) {
            case 8: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.userId_); break;
            case 16: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.chatroomId_); break;
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.msgId_); break;
            case 32: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.timestamp_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetUserId(long value) { PrepareBuilder().userId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetMsgId(long value) { PrepareBuilder().msgId_ = value; return this; }

      public Builder SetTimestamp(long value) { PrepareBuilder().timestamp_ = value; return this; }
    }
  }
}

#endregion Designer generated code
