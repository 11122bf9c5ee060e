// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class CreateChatroomRequest : pb::GeneratedMessage<CreateChatroomRequest, CreateChatroomRequest.Builder> {
    private CreateChatroomRequest() { }
    public static CreateChatroomRequest DefaultInstance { get; } = new CreateChatroomRequest().MakeReadOnly();
    public override CreateChatroomRequest DefaultInstanceForType => DefaultInstance;
    protected override CreateChatroomRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.CreateChatroomRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<CreateChatroomRequest, CreateChatroomRequest.Builder> InternalFieldAccessors => MsgFrontend.CreateChatroomRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private ChatType? chatType_;
    public bool HasChatType => chatType_ != null;
    public ChatType ChatType => chatType_ ?? gpb::ChatType.SINGLE;

    private pbc::PopsicleList<long> receivers_ = new pbc::PopsicleList<long>();
    public scg::IList<long> ReceiversList => receivers_;
    public int ReceiversCount => receivers_.Count;

    private pbc::PopsicleList<long> botUserIds_ = new pbc::PopsicleList<long>();
    public scg::IList<long> BotUserIdsList => botUserIds_;
    public int BotUserIdsCount => botUserIds_.Count;

    private string chatroomTitle_;
    public bool HasChatroomTitle => chatroomTitle_ != null;
    public string ChatroomTitle => chatroomTitle_ ?? "";

    private string chatroomNickname_;
    public bool HasChatroomNickname => chatroomNickname_ != null;
    public string ChatroomNickname => chatroomNickname_ ?? "";

    private string chatroomProfileUrl_;
    public bool HasChatroomProfileUrl => chatroomProfileUrl_ != null;
    public string ChatroomProfileUrl => chatroomProfileUrl_ ?? "";

    private OpenChatParam openChatParam_;
    public bool HasOpenChatParam => openChatParam_ != null;
    public OpenChatParam OpenChatParam => openChatParam_ ?? gpb::OpenChatParam.DefaultInstance;

    private string vchatChannelId_;
    public bool HasVchatChannelId => vchatChannelId_ != null;
    public string VchatChannelId => vchatChannelId_ ?? "";

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Enum, 2, null, chatType_);
      output.WriteArray(pbd::FieldType.Int64, 3, null, receivers_);
      output.WriteArray(pbd::FieldType.Int64, 4, null, botUserIds_);
      output.WriteField(pbd::FieldType.String, 5, null, chatroomTitle_);
      output.WriteField(pbd::FieldType.String, 6, null, chatroomNickname_);
      output.WriteField(pbd::FieldType.String, 7, null, chatroomProfileUrl_);
      output.WriteField(pbd::FieldType.Message, 8, null, openChatParam_);
      output.WriteField(pbd::FieldType.String, 9, null, vchatChannelId_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Enum, 2, chatType_);
        foreach (long element in receivers_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, element);
        foreach (long element in botUserIds_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 4, element);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 5, chatroomTitle_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 6, chatroomNickname_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 7, chatroomProfileUrl_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 8, openChatParam_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 9, vchatChannelId_);
        return memoizedSerializedSize = size;
      }
    }

    public static CreateChatroomRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private CreateChatroomRequest MakeReadOnly() {
      receivers_.MakeReadOnly();
      botUserIds_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<CreateChatroomRequest, Builder> {
      private bool resultIsReadOnly;
      private CreateChatroomRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(CreateChatroomRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private CreateChatroomRequest PrepareBuilder() {
        if (resultIsReadOnly) { CreateChatroomRequest original = result; result = new CreateChatroomRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override CreateChatroomRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override CreateChatroomRequest DefaultInstanceForType => DefaultInstance;
      public override CreateChatroomRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(CreateChatroomRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatType_ != null) result.chatType_ = other.chatType_;
        if (other.receivers_.Count != 0) result.receivers_.Add(other.receivers_);
        if (other.botUserIds_.Count != 0) result.botUserIds_.Add(other.botUserIds_);
        if (other.chatroomTitle_ != null) result.chatroomTitle_ = other.chatroomTitle_;
        if (other.chatroomNickname_ != null) result.chatroomNickname_ = other.chatroomNickname_;
        if (other.chatroomProfileUrl_ != null) result.chatroomProfileUrl_ = other.chatroomProfileUrl_;
        if (other.openChatParam_ != null) result.openChatParam_ = result.openChatParam_ == null ? other.openChatParam_ : gpb::OpenChatParam.CreateBuilder(result.openChatParam_).MergeFrom(other.openChatParam_).BuildPartial();
        if (other.vchatChannelId_ != null) result.vchatChannelId_ = other.vchatChannelId_;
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
            case 16: input.ReadPrimitiveField(pbd::FieldType.Enum, ref result.chatType_); break;
            case 24: case 26: input.ReadPrimitiveArray(pbd::FieldType.Int64, tag, field_name, result.receivers_); break;
            case 32: case 34: input.ReadPrimitiveArray(pbd::FieldType.Int64, tag, field_name, result.botUserIds_); break;
            case 42: input.ReadPrimitiveField(pbd::FieldType.String, ref result.chatroomTitle_); break;
            case 50: input.ReadPrimitiveField(pbd::FieldType.String, ref result.chatroomNickname_); break;
            case 58: input.ReadPrimitiveField(pbd::FieldType.String, ref result.chatroomProfileUrl_); break;
            case 66: result.openChatParam_ = input.ReadMessage(result.OpenChatParam, extensionRegistry); break;
            case 74: input.ReadPrimitiveField(pbd::FieldType.String, ref result.vchatChannelId_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatType(ChatType value) { PrepareBuilder().chatType_ = value; return this; }

      public Builder AddRangeReceivers(scg::IEnumerable<long> values) { PrepareBuilder().receivers_.Add(values); return this; }

      public Builder AddBotUserIds(long value) { PrepareBuilder().botUserIds_.Add(value); return this; }

      public Builder SetChatroomTitle(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().chatroomTitle_ = value; return this; }

      public Builder SetChatroomNickname(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().chatroomNickname_ = value; return this; }

      public Builder SetChatroomProfileUrl(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().chatroomProfileUrl_ = value; return this; }

      public Builder SetOpenChatParam(OpenChatParam value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().openChatParam_ = value; return this; }

      public Builder SetVchatChannelId(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().vchatChannelId_ = value; return this; }
    }
  }
}

#endregion Designer generated code
