// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class InviteRequest : pb::GeneratedMessage<InviteRequest, InviteRequest.Builder> {
    private InviteRequest() { }
    public static InviteRequest DefaultInstance { get; } = new InviteRequest().MakeReadOnly();
    public override InviteRequest DefaultInstanceForType => DefaultInstance;
    protected override InviteRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.InviteRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<InviteRequest, InviteRequest.Builder> InternalFieldAccessors => MsgFrontend.InviteRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private pbc::PopsicleList<long> invitingMembers_ = new pbc::PopsicleList<long>();
    public scg::IList<long> InvitingMembersList => invitingMembers_;
    public int InvitingMembersCount => invitingMembers_.Count;

    private pbc::PopsicleList<long> botUserIds_ = new pbc::PopsicleList<long>();
    public scg::IList<long> BotUserIdsList => botUserIds_;
    public int BotUserIdsCount => botUserIds_.Count;

    private int? msgBeforeInviteCode_;
    public bool HasMsgBeforeInviteCode => msgBeforeInviteCode_ != null;
    public int MsgBeforeInviteCode => msgBeforeInviteCode_ ?? 0;

    private string vchatChannelId_;
    public bool HasVchatChannelId => vchatChannelId_ != null;
    public string VchatChannelId => vchatChannelId_ ?? "";

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteArray(pbd::FieldType.Int64, 3, null, invitingMembers_);
      output.WriteArray(pbd::FieldType.Int64, 4, null, botUserIds_);
      output.WriteField(pbd::FieldType.Int32, 5, null, msgBeforeInviteCode_);
      output.WriteField(pbd::FieldType.String, 6, null, vchatChannelId_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        foreach (long element in invitingMembers_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, element);
        foreach (long element in botUserIds_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 4, element);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int32, 5, msgBeforeInviteCode_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 6, vchatChannelId_);
        return memoizedSerializedSize = size;
      }
    }

    public static InviteRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private InviteRequest MakeReadOnly() {
      invitingMembers_.MakeReadOnly();
      botUserIds_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<InviteRequest, Builder> {
      private bool resultIsReadOnly;
      private InviteRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(InviteRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private InviteRequest PrepareBuilder() {
        if (resultIsReadOnly) { InviteRequest original = result; result = new InviteRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override InviteRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override InviteRequest DefaultInstanceForType => DefaultInstance;
      public override InviteRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(InviteRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.invitingMembers_.Count != 0) result.invitingMembers_.Add(other.invitingMembers_);
        if (other.botUserIds_.Count != 0) result.botUserIds_.Add(other.botUserIds_);
        if (other.msgBeforeInviteCode_ != null) result.msgBeforeInviteCode_ = other.msgBeforeInviteCode_;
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
            case 16: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.chatroomId_); break;
            case 24: case 26: input.ReadPrimitiveArray(pbd::FieldType.Int64, tag, field_name, result.invitingMembers_); break;
            case 32: case 34: input.ReadPrimitiveArray(pbd::FieldType.Int64, tag, field_name, result.botUserIds_); break;
            case 40: input.ReadPrimitiveField(pbd::FieldType.Int32, ref result.msgBeforeInviteCode_); break;
            case 50: input.ReadPrimitiveField(pbd::FieldType.String, ref result.vchatChannelId_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder AddRangeInvitingMembers(scg::IEnumerable<long> values) { PrepareBuilder().invitingMembers_.Add(values); return this; }

      public Builder AddRangeBotUserIds(scg::IEnumerable<long> values) { PrepareBuilder().botUserIds_.Add(values); return this; }

      public Builder SetMsgBeforeInviteCode(int value) { PrepareBuilder().msgBeforeInviteCode_ = value; return this; }

      public Builder SetVchatChannelId(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().vchatChannelId_ = value; return this; }
    }
  }
}

#endregion Designer generated code
