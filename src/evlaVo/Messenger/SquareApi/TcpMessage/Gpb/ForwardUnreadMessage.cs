// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ForwardUnreadMessage : pb::GeneratedMessage<ForwardUnreadMessage, ForwardUnreadMessage.Builder> {
    private ForwardUnreadMessage() { }
    public static ForwardUnreadMessage DefaultInstance { get; } = new ForwardUnreadMessage().MakeReadOnly();
    public override ForwardUnreadMessage DefaultInstanceForType => DefaultInstance;
    protected override ForwardUnreadMessage ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ForwardUnreadMessageDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ForwardUnreadMessage, ForwardUnreadMessage.Builder> InternalFieldAccessors => MsgFrontend.ForwardUnreadMessageFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private pbc::PopsicleList<InboxEntry> inboxEntries_ = new pbc::PopsicleList<InboxEntry>();
    public scg::IList<InboxEntry> InboxEntriesList => inboxEntries_;
    public int InboxEntriesCount => inboxEntries_.Count;

    private string nextPaginationKey_;
    public bool HasNextPaginationKey => nextPaginationKey_ != null;
    public string NextPaginationKey => nextPaginationKey_ ?? "";

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteArray(pbd::FieldType.Message, 2, null, inboxEntries_);
      output.WriteField(pbd::FieldType.String, 3, null, nextPaginationKey_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        foreach (InboxEntry element in inboxEntries_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 2, element);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 3, nextPaginationKey_);
        return memoizedSerializedSize = size;
      }
    }

    public static ForwardUnreadMessage ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ForwardUnreadMessage MakeReadOnly() {
      inboxEntries_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ForwardUnreadMessage, Builder> {
      private bool resultIsReadOnly;
      private ForwardUnreadMessage result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ForwardUnreadMessage cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ForwardUnreadMessage PrepareBuilder() {
        if (resultIsReadOnly) { ForwardUnreadMessage original = result; result = new ForwardUnreadMessage(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ForwardUnreadMessage MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ForwardUnreadMessage DefaultInstanceForType => DefaultInstance;
      public override ForwardUnreadMessage BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ForwardUnreadMessage other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.inboxEntries_.Count != 0) result.inboxEntries_.Add(other.inboxEntries_);
        if (other.nextPaginationKey_ != null) result.nextPaginationKey_ = other.nextPaginationKey_;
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
            case 18: input.ReadMessageArray(tag, field_name, result.inboxEntries_, gpb::InboxEntry.DefaultInstance, extensionRegistry); break;
            case 26: input.ReadPrimitiveField(pbd::FieldType.String, ref result.nextPaginationKey_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder AddInboxEntries(InboxEntry value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().inboxEntries_.Add(value); return this; }

      public Builder SetNextPaginationKey(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().nextPaginationKey_ = value; return this; }
    }
  }
}

#endregion Designer generated code
