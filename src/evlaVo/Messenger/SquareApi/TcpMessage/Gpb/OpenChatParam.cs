// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class OpenChatParam : pb::GeneratedMessage<OpenChatParam, OpenChatParam.Builder> {
    private OpenChatParam() { }
    public static OpenChatParam DefaultInstance { get; } = new OpenChatParam().MakeReadOnly();
    public override OpenChatParam DefaultInstanceForType => DefaultInstance;
    protected override OpenChatParam ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.OpenChatParamDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<OpenChatParam, OpenChatParam.Builder> InternalFieldAccessors => MsgFrontend.OpenChatParamFieldTable;

    private string description_;
    public bool HasDescription => description_ != null;
    public string Description => description_ ?? "";

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.String, 1, null, description_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 1, description_);
        return memoizedSerializedSize = size;
      }
    }

    private OpenChatParam MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();
    public static Builder CreateBuilder(OpenChatParam prototype) => new Builder(prototype);

    public sealed class Builder : pb::GeneratedBuilder<OpenChatParam, Builder> {
      private bool resultIsReadOnly;
      private OpenChatParam result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(OpenChatParam cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private OpenChatParam PrepareBuilder() {
        if (resultIsReadOnly) { OpenChatParam original = result; result = new OpenChatParam(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override OpenChatParam MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override OpenChatParam DefaultInstanceForType => DefaultInstance;
      public override OpenChatParam BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(OpenChatParam other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.description_ != null) result.description_ = other.description_;
        MergeUnknownFields(other.UnknownFields);
        return this;
      }

      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          switch (tag) {
            case 10: input.ReadPrimitiveField(pbd::FieldType.String, ref result.description_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetDescription(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().description_ = value; return this; }
    }
  }
}

#endregion Designer generated code
