// Generated from /tmp/gpb/spec.txt by a generator that is not part of the repository.
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace evlaVo.Messenger.SquareApi.TcpMessage.Gpb {
  public sealed class ChannelAuthRequest : pb::GeneratedMessage<ChannelAuthRequest, ChannelAuthRequest.Builder> {
    private ChannelAuthRequest() { }
    public static ChannelAuthRequest DefaultInstance { get; } = new ChannelAuthRequest().MakeReadOnly();
    public override ChannelAuthRequest DefaultInstanceForType => DefaultInstance;
    protected override ChannelAuthRequest ThisMessage => this;
    public static pbd::MessageDescriptor Descriptor => MsgFrontend.ChannelAuthRequestDescriptor;
    protected override pb::FieldAccess.FieldAccessorTable<ChannelAuthRequest, ChannelAuthRequest.Builder> InternalFieldAccessors => MsgFrontend.ChannelAuthRequestFieldTable;

    private long? requestId_;
    public bool HasRequestId => requestId_ != null;
    public long RequestId => requestId_ ?? 0L;

    private long? userId_;
    public bool HasUserId => userId_ != null;
    public long UserId => userId_ ?? 0L;

    private long? deviceId_;
    public bool HasDeviceId => deviceId_ != null;
    public long DeviceId => deviceId_ ?? 0L;

    private string appId_;
    public bool HasAppId => appId_ != null;
    public string AppId => appId_ ?? "";

    private string accessToken_;
    public bool HasAccessToken => accessToken_ != null;
    public string AccessToken => accessToken_ ?? "";

    public override bool IsInitialized => true;

    public override void WriteTo(pb::ICodedOutputStream output) {
      output.WriteField(pbd::FieldType.Int64, 1, null, requestId_);
      output.WriteField(pbd::FieldType.Int64, 2, null, userId_);
      output.WriteField(pbd::FieldType.Int64, 3, null, deviceId_);
      output.WriteField(pbd::FieldType.String, 4, null, appId_);
      output.WriteField(pbd::FieldType.String, 5, null, accessToken_);
      UnknownFields.WriteTo(output);
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        if (memoizedSerializedSize != -1) return memoizedSerializedSize;
        int size = UnknownFields.SerializedSize;
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 1, requestId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 2, userId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.Int64, 3, deviceId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 4, appId_);
        size += pb::CodedOutputStream.ComputeFieldSize(pbd::FieldType.String, 5, accessToken_);
        return memoizedSerializedSize = size;
      }
    }

    public static ChannelAuthRequest ParseFrom(byte[] data) => CreateBuilder().MergeFrom(data).BuildParsed();
    private ChannelAuthRequest MakeReadOnly() => this;

    public static Builder CreateBuilder() => new Builder();
    public override Builder ToBuilder() => new Builder(this);
    public override Builder CreateBuilderForType() => new Builder();

    public sealed class Builder : pb::GeneratedBuilder<ChannelAuthRequest, Builder> {
      private bool resultIsReadOnly;
      private ChannelAuthRequest result;
      public Builder() : this(DefaultInstance) { }
      internal Builder(ChannelAuthRequest cloneFrom) { result = cloneFrom; resultIsReadOnly = true; }
      protected override Builder ThisBuilder => this;
      private ChannelAuthRequest PrepareBuilder() {
        if (resultIsReadOnly) { ChannelAuthRequest original = result; result = new ChannelAuthRequest(); resultIsReadOnly = false; MergeFrom(original); }
        return result;
      }
      public override bool IsInitialized => result.IsInitialized;
      protected override ChannelAuthRequest MessageBeingBuilt => PrepareBuilder();
      public override Builder Clear() { result = DefaultInstance; resultIsReadOnly = true; return this; }
      public override Builder Clone() => resultIsReadOnly ? new Builder(result) : new Builder().MergeFrom(result);
      public override pbd::MessageDescriptor DescriptorForType => Descriptor;
      public override ChannelAuthRequest DefaultInstanceForType => DefaultInstance;
      public override ChannelAuthRequest BuildPartial() {
        if (resultIsReadOnly) return result;
        resultIsReadOnly = true; return result.MakeReadOnly();
      }

      public override Builder MergeFrom(ChannelAuthRequest other) {
        if (other == DefaultInstance) return this;
        PrepareBuilder();
        if (other.requestId_ != null) result.requestId_ = other.requestId_;
        if (other.userId_ != null) result.userId_ = other.userId_;
        if (other.deviceId_ != null) result.deviceId_ = other.deviceId_;
        if (other.appId_ != null) result.appId_ = other.appId_;
        if (other.accessToken_ != null) result.accessToken_ = other.accessToken_;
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
            case 16: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.userId_); break;
            case 24: input.ReadPrimitiveField(pbd::FieldType.Int64, ref result.deviceId_); break;
            case 34: input.ReadPrimitiveField(pbd::FieldType.String, ref result.appId_); break;
            case 42: input.ReadPrimitiveField(pbd::FieldType.String, ref result.accessToken_); break;
            default: if (ParseUnknownField(input, extensionRegistry, tag, field_name)) break; return this;
          }
        }
        return this;
      }

      public Builder SetRequestId(long value) { PrepareBuilder().requestId_ = value; return this; }

      public Builder SetUserId(long value) { PrepareBuilder().userId_ = value; return this; }

      public Builder SetDeviceId(long value) { PrepareBuilder().deviceId_ = value; return this; }

      public Builder SetAppId(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().appId_ = value; return this; }

      public Builder SetAccessToken(string value) { pb::ThrowHelper.ThrowIfNull(value, "value"); PrepareBuilder().accessToken_ = value; return this; }
    }
  }
}

#endregion Designer generated code
