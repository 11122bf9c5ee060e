// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class NotificationRequest : pb::GeneratedMessage<NotificationRequest, NotificationRequest.Builder> {
    private NotificationRequest() { }
    public static NotificationRequest DefaultInstance { get; } = new NotificationRequest().MakeReadOnly();
    public override NotificationRequest DefaultInstanceForType => DefaultInstance;
    protected override NotificationRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.NotificationRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<NotificationRequest, NotificationRequest.Builder> InternalFieldAccessors => MsgFrontend.NotificationRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private string notiId_;
    public bool HasNotiId => notiId_ != null;
    public string NotiId => notiId_ ?? "";

    private string contentType_;
    public bool HasContentType => contentType_ != null;
    public string ContentType => contentType_ ?? "";

    private string content_;
    public bool HasContent => content_ != null;
    public string Content => content_ ?? "";

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.String, 2, null, notiId_);
      output.WriteField(pbd::FieldType.String, 3, null, contentType_);
      output.WriteField(pbd::FieldType.String, 4, null, content_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 2, notiId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 3, contentType_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 4, content_);
        return memoizedSerializedSize = size;
      }
    }

    public static NotificationRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private NotificationRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<NotificationRequest, Builder> {
      private bool resultIsReadOnly;
      private NotificationRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(NotificationRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private NotificationRequest PrepareBuilder() {
        if (resultIsReadOnly) { NotificationRequest original = result; result = new NotificationRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override NotificationRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override NotificationRequest DefaultInstanceForType => DefaultInstance;
      public override NotificationRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(NotificationRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.notiId_ != null) result.notiId_ = other.notiId_;
        if (other.contentType_ != null) result.contentType_ = other.contentType_;
        if (other.content_ != null) result.content_ = other.content_;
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
            case 18: input.ReadPrimitiveField(pbd::FieldType.String, ref result.notiId_); break;
            case 26: input.ReadPrimitiveField(pbd::FieldType.String, ref result.contentType_); break;
            case 34: input.ReadPrimitiveField(pbd::FieldType.String, ref result.content_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }
      public Builder SetNotiId(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().notiId_ = value; return this; }
      public Builder SetContentType(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().contentType_ = value; return this; }
      public Builder SetContent(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().content_ = value; return this; }
    }
  }
}

#endregion Designer generated code
