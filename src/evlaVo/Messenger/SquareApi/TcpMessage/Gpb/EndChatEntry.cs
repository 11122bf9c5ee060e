// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class EndChatEntry : pb::GeneratedMessage<EndChatEntry, EndChatEntry.Builder> {
    private EndChatEntry() { }
    public static EndChatEntry DefaultInstance { get; } = new EndChatEntry().MakeReadOnly();
    public override EndChatEntry DefaultInstanceForType => DefaultInstance;
    protected override EndChatEntry ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.EndChatEntryDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<EndChatEntry, EndChatEntry.Builder> InternalFieldAccessors => MsgFrontend.EndChatEntryFieldTable;

    private long? chatroomId_;
    public bool HasChatroomId => chatroomId_ != null;
    public long ChatroomId => chatroomId_ ?? 0L;

    private bool? secureKeyLost_;
    public bool HasSecureKeyLost => secureKeyLost_ != null;
    public bool SecureKeyLost => secureKeyLost_ ?? false;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, chatroomId_);
      output.WriteField(pbd::FieldType.Bool, 2, null, secureKeyLost_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, chatroomId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Bool, 2, secureKeyLost_);
        return memoizedSerializedSize = size;
      }
    }

    private EndChatEntry MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<EndChatEntry, Builder> {
      private bool resultIsReadOnly;
      private EndChatEntry result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(EndChatEntry cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private EndChatEntry PrepareBuilder() {
        if (resultIsReadOnly) { EndChatEntry original = result; result = new EndChatEntry(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override EndChatEntry MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override EndChatEntry DefaultInstanceForType => DefaultInstance;
      public override EndChatEntry BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(EndChatEntry other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.chatroomId_ != null) result.chatroomId_ = other.chatroomId_;
        if (other.secureKeyLost_ != null) result.secureKeyLost_ = other.secureKeyLost_;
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
            case 16: input.ReadPrimitiveField(pbd::FieldType.Bool, ref result.secureKeyLost_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetChatroomId(long value) { PrepareBuilder().chatroomId_ = value; return this; }

      public Builder SetSecureKeyLost(bool value) { PrepareBuilder().secureKeyLost_ = value; return this; }
    }
  }
}

#endregion Designer generated code
