// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ChatMessageParam : pb::GeneratedMessage<ChatMessageParam, ChatMessageParam.Builder> {
    private ChatMessageParam() { }
    public static ChatMessageParam DefaultInstance { get; } = new ChatMessageParam().MakeReadOnly();
    public override ChatMessageParam DefaultInstanceForType => DefaultInstance;
    protected override ChatMessageParam ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ChatMessageParamDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ChatMessageParam, ChatMessageParam.Builder> InternalFieldAccessors => MsgFrontend.ChatMessageParamFieldTable;

    private long? msgId_;
    public bool HasMsgId => msgId_ != null;
    public long MsgId => msgId_ ?? 0L;

    private MsgType? msgType_;
    public bool HasMsgType => msgType_ != null;
    public MsgType MsgType => msgType_ ?? gpb::MsgType.TEXT;

    private string chatMsg_;
    public bool HasChatMsg => chatMsg_ != null;
    public string ChatMsg => chatMsg_ ?? "";

    private pb::ByteString secureChatMsg_;
    public bool HasSecureChatMsg => secureChatMsg_ != null;
    public pb::ByteString SecureChatMsg => secureChatMsg_ ?? pb::ByteString.Empty;

    private long? reservedTime_;
    public bool HasReservedTime => reservedTime_ != null;
    public long ReservedTime => reservedTime_ ?? 0L;

    private pbc::PopsicleList<long> mentionedUserIds_ = new pbc::PopsicleList<long>();
    public scg::IList<long> MentionedUserIdsList => mentionedUserIds_;
    public int MentionedUserIdsCount => mentionedUserIds_.Count;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, msgId_);
      output.WriteField(pbd::FieldType.Enum, 2, null, msgType_);
      output.WriteField(pbd::FieldType.String, 3, null, chatMsg_);
      output.WriteField(pbd::FieldType.Bytes, 4, null, secureChatMsg_);
      output.WriteField(pbd::FieldType.Int64, 5, null, reservedTime_);
      output.WriteArray(pbd::FieldType.Int64, 6, null, mentionedUserIds_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, msgId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Enum, 2, msgType_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 3, chatMsg_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Bytes, 4, secureChatMsg_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 5, reservedTime_);
        foreach (long element in mentionedUserIds_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 6, element);
        return memoizedSerializedSize = size;
      }
    }

    private ChatMessageParam MakeReadOnly() {
      mentionedUserIds_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ChatMessageParam, Builder> {
      private bool resultIsReadOnly;
      private ChatMessageParam result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ChatMessageParam cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ChatMessageParam PrepareBuilder() {
        if (resultIsReadOnly) { ChatMessageParam original = result; result = new ChatMessageParam(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ChatMessageParam MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ChatMessageParam DefaultInstanceForType => DefaultInstance;
      public override ChatMessageParam BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ChatMessageParam other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.msgId_ != null) result.msgId_ = other.msgId_;
        if (other.msgType_ != null) result.msgType_ = other.msgType_;
        if (other.chatMsg_ != null) result.chatMsg_ = other.chatMsg_;
        if (other.secureChatMsg_ != null) result.secureChatMsg_ = other.secureChatMsg_;
        if (other.reservedTime_ != null) result.reservedTime_ = other.reservedTime_;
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
            case 8: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.msgId_); break;
            case 16: input.ReadPrimitiveField(pbd::FieldType.Enum, ref result.msgType_); break;
            case 26: input.ReadPrimitiveField(pbd::FieldType.String, ref result.chatMsg_); break;
            case 34: input.ReadPrimitiveField(pbd::FieldType.Bytes, ref result.secureChatMsg_); break;
            case 40: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.reservedTime_); break;
            case 48: case 50: input.ReadPrimitiveArray(pbd::FieldType.Int64, tag, field_name, result.mentionedUserIds_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetMsgId(long value) { PrepareBuilder().msgId_ = value; return this; }

      public Builder SetMsgType(MsgType value) { PrepareBuilder().msgType_ = value; return this; }

      public Builder SetChatMsg(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().chatMsg_ = value; return this; }

      public Builder SetSecureChatMsg(pb::ByteString value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().secureChatMsg_ = value; return this; }

      public Builder SetReservedTime(long value) { PrepareBuilder().reservedTime_ = value; return this; }

      public Builder AddRangeMentionedUserIds(scg::IEnumerable<long> values) { PrepareBuilder().mentionedUserIds_.Add(values); return this; }
    }
  }
}

#endregion Designer generated code
