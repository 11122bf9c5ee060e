// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ChatRequest : pb::GeneratedMessage<ChatRequest, ChatRequest.Builder> {
    private ChatRequest() { }
    public static ChatRequest DefaultInstance { get; } = new ChatRequest().MakeReadOnly();
    public override ChatRequest DefaultInstanceForType => DefaultInstance;
    protected override ChatRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ChatRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ChatRequest, ChatRequest.Builder> InternalFieldAccessors => MsgFrontend.ChatRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? botUserId_;
    public bool HasBotUserId => botUserId_ != null;
    public long BotUserId => botUserId_ ?? 0L;

    private pbc::PopsicleList<ChatMessageParam> chatMessageParams_ = new pbc::PopsicleList<ChatMessageParam>();
    public scg::IList<ChatMessageParam> ChatMessageParamsList => chatMessageParams_;
    public int ChatMessageParamsCount => chatMessageParams_.Count;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 3, null, botUserId_);
      output.WriteArray(pbd::FieldType.Message, 4, null, chatMessageParams_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, botUserId_);
        foreach (ChatMessageParam element in chatMessageParams_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 4, element);
        return memoizedSerializedSize = size;
      }
    }

    public static ChatRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ChatRequest MakeReadOnly() {
      chatMessageParams_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ChatRequest, Builder> {
      private bool resultIsReadOnly;
      private ChatRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ChatRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ChatRequest PrepareBuilder() {
        if (resultIsReadOnly) { ChatRequest original = result; result = new ChatRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ChatRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ChatRequest DefaultInstanceForType => DefaultInstance;
      public override ChatRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ChatRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.botUserId_ != null) result.botUserId_ = other.botUserId_;
        if (other.chatMessageParams_.Count != 0) result.chatMessageParams_.Add(other.chatMessageParams_);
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
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.botUserId_); break;
            case 34: input.ReadMessageArray(tag, field_name, result.chatMessageParams_, gpb::ChatMessageParam.DefaultInstance, extensionRegistry); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetBotUserId(long value) { PrepareBuilder().botUserId_ = value; return this; }

      public Builder AddChatMessageParams(ChatMessageParam.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder().chatMessageParams_.Add(builderForValue.Build()); return this; }
    }
  }
}

#endregion Designer generated code
