// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ChatroomMemberStatus : pb::GeneratedMessage<ChatroomMemberStatus, ChatroomMemberStatus.Builder> {
    private ChatroomMemberStatus() { }
    public static ChatroomMemberStatus DefaultInstance { get; } = new ChatroomMemberStatus().MakeReadOnly();
    public override ChatroomMemberStatus DefaultInstanceForType => DefaultInstance;
    protected override ChatroomMemberStatus ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ChatroomMemberStatusDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ChatroomMemberStatus, ChatroomMemberStatus.Builder> InternalFieldAccessors => MsgFrontend.ChatroomMemberStatusFieldTable;

    private long? userId_;
    public bool HasUserId => userId_ != null;
    public long UserId => userId_ ?? 0L;

    private string name_;
    public bool HasName => name_ != null;
    public string Name => name_ ?? "";

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, userId_);
      output.WriteField(pbd::FieldType.String, 2, null, name_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, userId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 2, name_);
        return memoizedSerializedSize = size;
      }
    }

    private ChatroomMemberStatus MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ChatroomMemberStatus, Builder> {
      private bool resultIsReadOnly;
      private ChatroomMemberStatus result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ChatroomMemberStatus cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ChatroomMemberStatus PrepareBuilder() {
        if (resultIsReadOnly) { ChatroomMemberStatus original = result; result = new ChatroomMemberStatus(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ChatroomMemberStatus MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ChatroomMemberStatus DefaultInstanceForType => DefaultInstance;
      public override ChatroomMemberStatus BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ChatroomMemberStatus other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.userId_ != null) result.userId_ = other.userId_;
        if (other.name_ != null) result.name_ = other.name_;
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
            case 18: input.ReadPrimitiveField(pbd::FieldType.String, ref result.name_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetUserId(long value) { PrepareBuilder().userId_ = value; return this; }

      public Builder SetName(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().name_ = value; return this; }
    }
  }
}

#endregion Designer generated code
