// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ProcessedMessageEntry : pb::GeneratedMessage<ProcessedMessageEntry, ProcessedMessageEntry.Builder> {
    private ProcessedMessageEntry() { }
    public static ProcessedMessageEntry DefaultInstance { get; } = new ProcessedMessageEntry().MakeReadOnly();
    public override ProcessedMessageEntry DefaultInstanceForType => DefaultInstance;
    protected override ProcessedMessageEntry ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ProcessedMessageEntryDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ProcessedMessageEntry, ProcessedMessageEntry.Builder> InternalFieldAccessors => MsgFrontend.ProcessedMessageEntryFieldTable;

    private long? msgId_;
    public bool HasMsgId => msgId_ != null;
    public long MsgId => msgId_ ?? 0L;

    private long? sentTime_;
    public bool HasSentTime => sentTime_ != null;
    public long SentTime => sentTime_ ?? 0L;

    private long? msgKey_;
    public bool HasMsgKey => msgKey_ != null;
    public long MsgKey => msgKey_ ?? 0L;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, msgId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, sentTime_);
      output.WriteField(pbd::FieldType.Int64, 3, null, msgKey_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, msgId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, sentTime_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, msgKey_);
        return memoizedSerializedSize = size;
      }
    }

    private ProcessedMessageEntry MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ProcessedMessageEntry, Builder> {
      private bool resultIsReadOnly;
      private ProcessedMessageEntry result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ProcessedMessageEntry cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ProcessedMessageEntry PrepareBuilder() {
        if (resultIsReadOnly) { ProcessedMessageEntry original = result; result = new ProcessedMessageEntry(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ProcessedMessageEntry MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ProcessedMessageEntry DefaultInstanceForType => DefaultInstance;
      public override ProcessedMessageEntry BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ProcessedMessageEntry other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.msgId_ != null) result.msgId_ = other.msgId_;
        if (other.sentTime_ != null) result.sentTime_ = other.sentTime_;
        if (other.msgKey_ != null) result.msgKey_ = other.msgKey_;
        MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          switch (tag) {
            case 8: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.msgId_); break;
            case 16: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.sentTime_); break;
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.msgKey_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetMsgId(long value) { PrepareBuilder().msgId_ = value; return this; }

      public Builder SetSentTime(long value) { PrepareBuilder().sentTime_ = value; return this; }

      public Builder SetMsgKey(long value) { PrepareBuilder().msgKey_ = value; return this; }
    }
  }
}

#endregion Designer generated code
