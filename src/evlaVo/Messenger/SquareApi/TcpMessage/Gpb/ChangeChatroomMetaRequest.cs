// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ChangeChatroomMetaRequest : pb::GeneratedMessage<ChangeChatroomMetaRequest, ChangeChatroomMetaRequest.Builder> {
    private ChangeChatroomMetaRequest() { }
    public static ChangeChatroomMetaRequest DefaultInstance { get; } = new ChangeChatroomMetaRequest().MakeReadOnly();
    public override ChangeChatroomMetaRequest DefaultInstanceForType => DefaultInstance;
    protected override ChangeChatroomMetaRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ChangeChatroomMetaRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ChangeChatroomMetaRequest, ChangeChatroomMetaRequest.Builder> InternalFieldAccessors => MsgFrontend.ChangeChatroomMetaRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private string title_;
    public bool HasTitle => title_ != null;
    public string Title => title_ ?? "";

    private string nickname_;
    public bool HasNickname => nickname_ != null;
    public string Nickname => nickname_ ?? "";

    private string notiOnOff_;
    public bool HasNotiOnOff => notiOnOff_ != null;
    public string NotiOnOff => notiOnOff_ ?? "";

    private string notiMsg_;
    public bool HasNotiMsg => notiMsg_ != null;
    public string NotiMsg => notiMsg_ ?? "";

    private string notiMsgTrans_;
    public bool HasNotiMsgTrans => notiMsgTrans_ != null;
    public string NotiMsgTrans => notiMsgTrans_ ?? "";

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteField(pbd::FieldType.String, 3, null, title_);
      output.WriteField(pbd::FieldType.String, 4, null, nickname_);
      output.WriteField(pbd::FieldType.String, 5, null, notiOnOff_);
      output.WriteField(pbd::FieldType.String, 6, null, notiMsg_);
      output.WriteField(pbd::FieldType.String, 7, null, notiMsgTrans_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 3, title_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 4, nickname_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 5, notiOnOff_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 6, notiMsg_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 7, notiMsgTrans_);
        return memoizedSerializedSize = size;
      }
    }

    public static ChangeChatroomMetaRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ChangeChatroomMetaRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ChangeChatroomMetaRequest, Builder> {
      private bool resultIsReadOnly;
      private ChangeChatroomMetaRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ChangeChatroomMetaRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ChangeChatroomMetaRequest PrepareBuilder() {
        if (resultIsReadOnly) { ChangeChatroomMetaRequest original = result; result = new ChangeChatroomMetaRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ChangeChatroomMetaRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ChangeChatroomMetaRequest DefaultInstanceForType => DefaultInstance;
      public override ChangeChatroomMetaRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ChangeChatroomMetaRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.title_ != null) result.title_ = other.title_;
        if (other.nickname_ != null) result.nickname_ = other.nickname_;
        if (other.notiOnOff_ != null) result.notiOnOff_ = other.notiOnOff_;
        if (other.notiMsg_ != null) result.notiMsg_ = other.notiMsg_;
        if (other.notiMsgTrans_ != null) result.notiMsgTrans_ = other.notiMsgTrans_;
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
            case 26: input.ReadPrimitiveField(pbd::FieldType.String, ref result.title_); break;
            case 34: input.ReadPrimitiveField(pbd::FieldType.String, ref result.nickname_); break;
            case 42: input.ReadPrimitiveField(pbd::FieldType.String, ref result.notiOnOff_); break;
            case 50: input.ReadPrimitiveField(pbd::FieldType.String, ref result.notiMsg_); break;
            case 58: input.ReadPrimitiveField(pbd::FieldType.String, ref result.notiMsgTrans_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetTitle(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().title_ = value; return this; }

      public Builder SetNickname(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().nickname_ = value; return this; }

      public Builder SetNotiOnOff(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().notiOnOff_ = value; return this; }

      public Builder SetNotiMsg(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().notiMsg_ = value; return this; }

      public Builder SetNotiMsgTrans(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().notiMsgTrans_ = value; return this; }
    }
  }
}

#endregion Designer generated code
