// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class AllowChatReply : pb::GeneratedMessage<AllowChatReply, AllowChatReply.Builder> {
    private AllowChatReply() { }
    public static AllowChatReply DefaultInstance { get; } = new AllowChatReply().MakeReadOnly();
    public override AllowChatReply DefaultInstanceForType => DefaultInstance;
    protected override AllowChatReply ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.AllowChatReplyDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<AllowChatReply, AllowChatReply.Builder> InternalFieldAccessors => MsgFrontend.AllowChatReplyFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private Result result_;
    public bool HasResult => result_ != null;
    public Result Result => result_ ?? gpb::Result.DefaultInstance;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private long? lastReadAckTimestamp_;
    public bool HasLastReadAckTimestamp => lastReadAckTimestamp_ != null;
    public long LastReadAckTimestamp => lastReadAckTimestamp_ ?? 0L;

    private pbc::PopsicleList<WaterMarkEntry> readAckEntries_ = new pbc::PopsicleList<WaterMarkEntry>();
    public scg::IList<WaterMarkEntry> ReadAckEntriesList => readAckEntries_;
    public int ReadAckEntriesCount => readAckEntries_.Count;

    private pbc::PopsicleList<ChatroomMemberStatus> orderedChatroomMemberList_ = new pbc::PopsicleList<ChatroomMemberStatus>();
    public scg::IList<ChatroomMemberStatus> OrderedChatroomMemberListList => orderedChatroomMemberList_;
    public int OrderedChatroomMemberListCount => orderedChatroomMemberList_.Count;

    private bool? isAlarmOn_;
    public bool HasIsAlarmOn => isAlarmOn_ != null;
    public bool IsAlarmOn => isAlarmOn_ ?? false;

    private long? ownerUserId_;
    public bool HasOwnerUserId => ownerUserId_ != null;
    public long OwnerUserId => ownerUserId_ ?? 0L;

    private string title_;
    public bool HasTitle => title_ != null;
    public string Title => title_ ?? "";

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Message, 2, null, result_);
      output.WriteField(pbd::FieldType.Int64, 3, null, chatroomId_);
      output.WriteField(pbd::FieldType.Int64, 4, null, lastReadAckTimestamp_);
      output.WriteArray(pbd::FieldType.Message, 5, null, readAckEntries_);
      output.WriteArray(pbd::FieldType.Message, 6, null, orderedChatroomMemberList_);
      output.WriteField(pbd::FieldType.Bool, 7, null, isAlarmOn_);
      output.WriteField(pbd::FieldType.Int64, 8, null, ownerUserId_);
      output.WriteField(pbd::FieldType.String, 9, null, title_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 2, result_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 4, lastReadAckTimestamp_);
        foreach (WaterMarkEntry element in readAckEntries_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 5, element);
        foreach (ChatroomMemberStatus element in orderedChatroomMemberList_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 6, element);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Bool, 7, isAlarmOn_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 8, ownerUserId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 9, title_);
        return memoizedSerializedSize = size;
      }
    }

    public static AllowChatReply ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private AllowChatReply MakeReadOnly() {
      readAckEntries_.MakeReadOnly();
      orderedChatroomMemberList_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<AllowChatReply, Builder> {
      private bool resultIsReadOnly;
      private AllowChatReply result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(AllowChatReply cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private AllowChatReply PrepareBuilder() {
        if (resultIsReadOnly) { AllowChatReply original = result; result = new AllowChatReply(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override AllowChatReply MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override AllowChatReply DefaultInstanceForType => DefaultInstance;
      public override AllowChatReply BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(AllowChatReply other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.result_ != null) result.result_ = result.result_ == null ? other.result_ : gpb::Result.CreateBuilder(result.result_).MergeFrom(other.result_).BuildPartial();
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.lastReadAckTimestamp_ != null) result.lastReadAckTimestamp_ = other.lastReadAckTimestamp_;
        if (other.readAckEntries_.Count != 0) result.readAckEntries_.Add(other.readAckEntries_);
        if (other.orderedChatroomMemberList_.Count != 0) result.orderedChatroomMemberList_.Add(other.orderedChatroomMemberList_);
        if (other.isAlarmOn_ != null) result.isAlarmOn_ = other.isAlarmOn_;
        if (other.ownerUserId_ != null) result.ownerUserId_ = other.ownerUserId_;
        if (other.title_ != null) result.title_ = other.title_;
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
            case 18: result.result_ = input.ReadMessage(result.Result, extensionRegistry); break;
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.chatroomId_); break;
            case 32: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.lastReadAckTimestamp_); break;
            case 42: input.ReadMessageArray(tag, field_name, result.readAckEntries_, gpb::WaterMarkEntry.DefaultInstance, extensionRegistry); break;
            case 50: input.ReadMessageArray(tag, field_name, result.orderedChatroomMemberList_, gpb::ChatroomMemberStatus.DefaultInstance, extensionRegistry); break;
            case 56: input.ReadPrimitiveField(pbd::FieldType.Bool, ref result.isAlarmOn_); break;
            case 64: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.ownerUserId_); break;
            case 74: input.ReadPrimitiveField(pbd::FieldType.String, ref result.title_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetResult(Result.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder().result_ = builderForValue.Build(); return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetLastReadAckTimestamp(long value) { PrepareBuilder().lastReadAckTimestamp_ = value; return this; }

      public Builder AddReadAckEntries(WaterMarkEntry.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder().readAckEntries_.Add(builderForValue.Build()); return this; }

      public Builder AddOrderedChatroomMemberList(ChatroomMemberStatus.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder().orderedChatroomMemberList_.Add(builderForValue.Build()); return this; }

      public Builder SetIsAlarmOn(bool value) { PrepareBuilder().isAlarmOn_ = value; return this; }

      public Builder SetOwnerUserId(long value) { PrepareBuilder().ownerUserId_ = value; return this; }

      public Builder SetTitle(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().title_ = value; return this; }
    }
  }
}

#endregion Designer generated code
