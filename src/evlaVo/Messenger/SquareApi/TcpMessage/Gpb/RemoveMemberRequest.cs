// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class RemoveMemberRequest : pb::GeneratedMessage<RemoveMemberRequest, RemoveMemberRequest.Builder> {
    private RemoveMemberRequest() { }
    public static RemoveMemberRequest DefaultInstance { get; } = new RemoveMemberRequest().MakeReadOnly();
    public override RemoveMemberRequest DefaultInstanceForType => DefaultInstance;
    protected override RemoveMemberRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.RemoveMemberRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<RemoveMemberRequest, RemoveMemberRequest.Builder> InternalFieldAccessors => MsgFrontend.RemoveMemberRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private pbc::PopsicleList<long> removingMembers_ = new pbc::PopsicleList<long>();
    public scg::IList<long> RemovingMembersList => removingMembers_;
    public int RemovingMembersCount => removingMembers_.Count;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, chatroomId_);
      output.WriteArray(pbd::FieldType.Int64, 3, null, removingMembers_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, chatroomId_);
        foreach (long element in removingMembers_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, element);
        return memoizedSerializedSize = size;
      }
    }

    public static RemoveMemberRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private RemoveMemberRequest MakeReadOnly() {
      removingMembers_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<RemoveMemberRequest, Builder> {
      private bool resultIsReadOnly;
      private RemoveMemberRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(RemoveMemberRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private RemoveMemberRequest PrepareBuilder() {
        if (resultIsReadOnly) { RemoveMemberRequest original = result; result = new RemoveMemberRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override RemoveMemberRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override RemoveMemberRequest DefaultInstanceForType => DefaultInstance;
      public override RemoveMemberRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(RemoveMemberRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.removingMembers_.Count != 0) result.removingMembers_.Add(other.removingMembers_);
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
            case 24: case 26: input.ReadPrimitiveArray(pbd::FieldType.Int64, tag, field_name, result.removingMembers_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder AddRangeRemovingMembers(scg::IEnumerable<long> values) { PrepareBuilder().removingMembers_.Add(values); return this; }
    }
  }
}

#endregion Designer generated code
