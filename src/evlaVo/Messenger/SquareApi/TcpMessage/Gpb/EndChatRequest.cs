// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
using gpb = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class EndChatRequest : pb::GeneratedMessage<EndChatRequest, EndChatRequest.Builder> {
    private EndChatRequest() { }
    public static EndChatRequest DefaultInstance { get; } = new EndChatRequest().MakeReadOnly();
    public override EndChatRequest DefaultInstanceForType => DefaultInstance;
    protected override EndChatRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.EndChatRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<EndChatRequest, EndChatRequest.Builder> InternalFieldAccessors => MsgFrontend.EndChatRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private pbc::PopsicleList<EndChatEntry> endChatEntries_ = new pbc::PopsicleList<EndChatEntry>();
    public scg::IList<EndChatEntry> EndChatEntriesList => endChatEntries_;
    public int EndChatEntriesCount => endChatEntries_.Count;

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteArray(pbd::FieldType.Message, 2, null, endChatEntries_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        foreach (EndChatEntry element in endChatEntries_) size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Message, 2, element);
        return memoizedSerializedSize = size;
      }
    }

    public static EndChatRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private EndChatRequest MakeReadOnly() {
      endChatEntries_.MakeReadOnly();
      return this;
    }

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<EndChatRequest, Builder> {
      private bool resultIsReadOnly;
      private EndChatRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(EndChatRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private EndChatRequest PrepareBuilder() {
        if (resultIsReadOnly) { EndChatRequest original = result; result = new EndChatRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override EndChatRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override EndChatRequest DefaultInstanceForType => DefaultInstance;
      public override EndChatRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(EndChatRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.endChatEntries_.Count != 0) result.endChatEntries_.Add(other.endChatEntries_);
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
            case 18: input.ReadMessageArray(tag, field_name, result.endChatEntries_, gpb::EndChatEntry.DefaultInstance, extensionRegistry); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder AddEndChatEntries(EndChatEntry.Builder builderForValue) { pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue"); PrepareBuilder().endChatEntries_.Add(builderForValue.Build()); return this; }
      public Builder AddRangeEndChatEntries(scg::IEnumerable<EndChatEntry> values) { PrepareBuilder().endChatEntries_.Add(values); return this; }
    }
  }
}

#endregion Designer generated code
