// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class InboxEntry : pb::GeneratedMessage<InboxEntry, InboxEntry.Builder> {
    private InboxEntry() { }
    public static InboxEntry DefaultInstance { get; } = new InboxEntry().MakeReadOnly();
    public override InboxEntry DefaultInstanceForType => DefaultInstance;
    protected override InboxEntry ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.InboxEntryDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<InboxEntry, InboxEntry.Builder> InternalFieldAccessors => MsgFrontend.InboxEntryFieldTable;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? msgId_;
    public bool HasMsgId => msgId_ != null;
    public long MsgId => msgId_ ?? 0L;

    private MsgType? msgType_;
    public bool HasMsgType => msgType_ != null;
    public MsgType MsgType => msgType_ ?? gpb::MsgType.TEXT;

    private string chatMsg_;
    public bool HasChatMsg => chatMsg_ != null;
    public string ChatMsg => chatMsg_ ?? "";

    private long? sender_;
    public bool HasSender => sender_ != null;
    public long Sender => sender_ ?? 0L;

    private long? receiver_;
    public bool HasReceiver => receiver_ != null;
    public long Receiver => receiver_ ?? 0L;

    private long? sentTime_;
    public bool HasSentTime => sentTime_ != null;
    public long SentTime => sentTime_ ?? 0L;

    private long? reservedTime_;
    public bool HasReservedTime => reservedTime_ != null;
    public long ReservedTime => reservedTime_ ?? 0L;

    private long? msgKey_;
    public bool HasMsgKey => msgKey_ != null;
    public long MsgKey => msgKey_ ?? 0L;

    private ChatType? chatType_;
    public bool HasChatType => chatType_ != null;
    public ChatType ChatType => chatType_ ?? gpb::ChatType.SINGLE;

    private CpaasMsgType? cpaasMsgType_;
    public bool HasCpaasMsgType => cpaasMsgType_ != null;
    public CpaasMsgType CpaasMsgType => cpaasMsgType_ ?? gpb::CpaasMsgType.DISASTER;

    private pbc::PopsicleList<long> mentionedUserIds_ = new pbc::PopsicleList<long>();
    public scg::IList<long> MentionedUserIdsList => mentionedUserIds_;
    public int MentionedUserIdsCount => mentionedUserIds_.Count;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, msgId_);
      output.WriteField(pbd::FieldType.Enum, 3, null, msgType_);
      output.WriteField(pbd::FieldType.String, 4, null, chatMsg_);
      output.WriteField(pbd::FieldType.Int64, 5, null, sender_);
      output.WriteField(pbd::FieldType.Int64, 6, null, receiver_);
      output.WriteField(pbd::FieldType.Int64, 7, null, sentTime_);
      output.WriteField(pbd::FieldType.Int64, 8, null, reservedTime_);
      output.WriteField(pbd::FieldType.Int64, 9, null, msgKey_);
      output.WriteField(pbd::FieldType.Enum, 10, null, chatType_);
      output.WriteField(pbd::FieldType.Enum, 11, null, cpaasMsgType_);
      output.WriteArray(pbd::FieldType.Int64, 12, null, mentionedUserIds_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, msgId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Enum, 3, msgType_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 4, chatMsg_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 5, sender_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 6, receiver_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 7, sentTime_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 8, reservedTime_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 9, msgKey_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Enum, 10, chatType_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Enum, 11, cpaasMsgType_);
        foreach (long element in mentionedUserIds_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 12, element);
        return memoizedSerializedSize = size;
      }
    }

    private InboxEntry MakeReadOnly() {
      mentionedUserIds_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();
    public static Builder CreateBuilder(InboxEntry prototype) => new Builder(prototype);

    public sealed class Builder : pb::GeneratedBuilder<InboxEntry, Builder> {
      private bool resultIsReadOnly;
      private InboxEntry result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(InboxEntry cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private InboxEntry PrepareBuilder() {
        if (resultIsReadOnly) { InboxEntry original = result; result = new InboxEntry(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override InboxEntry MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override InboxEntry DefaultInstanceForType => DefaultInstance;
      public override InboxEntry BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(InboxEntry other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.msgId_ != null) result.msgId_ = other.msgId_;
        if (other.msgType_ != null) result.msgType_ = other.msgType_;
        if (other.chatMsg_ != null) result.chatMsg_ = other.chatMsg_;
        if (other.sender_ != null) result.sender_ = other.sender_;
        if (other.receiver_ != null) result.receiver_ = other.receiver_;
        if (other.sentTime_ != null) result.sentTime_ = other.sentTime_;
        if (other.reservedTime_ != null) result.reservedTime_ = other.reservedTime_;
        if (other.msgKey_ != null) result.msgKey_ = other.msgKey_;
        if (other.chatType_ != null) result.chatType_ = other.chatType_;
        if (other.cpaasMsgType_ != null) result.cpaasMsgType_ = other.cpaasMsgType_;
        if (other.mentionedUserIds_.Count != 0) result.mentionedUserIds_.Add(other.mentionedUserIds_);
        MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          switch (tag) {
            case 8: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.chatroomId_); break;
            case 16: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.msgId_); break;
            case 24: input.ReadPrimitiveField(pbd::FieldType.Enum, ref result.msgType_); break;
            case 34: input.ReadPrimitiveField(pbd::FieldType.String, ref result.chatMsg_); break;
            case 40: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.sender_); break;
            case 48: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.receiver_); break;
            case 56: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.sentTime_); break;
            case 64: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.reservedTime_); break;
            case 72: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.msgKey_); break;
            case 80: input.ReadPrimitiveField(pbd::FieldType.Enum, ref result.chatType_); break;
            case 88: input.ReadPrimitiveField(pbd::FieldType.Enum, ref result.cpaasMsgType_); break;
            case 96: case 98: input.ReadPrimitiveArray(pbd::FieldType.Int64, tag, field_name, result.mentionedUserIds_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetMsgId(long value) { PrepareBuilder().msgId_ = value; return this; }

      public Builder SetMsgType(MsgType value) { PrepareBuilder().msgType_ = value; return this; }

      public Builder SetChatMsg(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().chatMsg_ = value; return this; }

      public Builder SetSender(long value) { PrepareBuilder().sender_ = value; return this; }

      public Builder SetReceiver(long value) { PrepareBuilder().receiver_ = value; return this; }

      public Builder SetSentTime(long value) { PrepareBuilder().sentTime_ = value; return this; }

      public Builder SetReservedTime(long value) { PrepareBuilder().reservedTime_ = value; return this; }

      public Builder SetMsgKey(long value) { PrepareBuilder().msgKey_ = value; return this; }

      public Builder SetChatType(ChatType value) { PrepareBuilder().chatType_ = value; return this; }

      public Builder SetCpaasMsgType(CpaasMsgType value) { PrepareBuilder().cpaasMsgType_ = value; return this; }

      public Builder AddRangeMentionedUserIds(scg::IEnumerable<long> values) { PrepareBuilder().mentionedUserIds_.Add(values); return this; }
    }
  }
}

#endregion Designer generated code
