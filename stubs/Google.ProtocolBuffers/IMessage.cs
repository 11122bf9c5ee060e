// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers
{
    public interface IMessageLite
    {
        bool IsInitialized { get; }

        int SerializedSize { get; }

        void WriteTo(ICodedOutputStream output);

        byte[] ToByteArray();

        IBuilderLite WeakToBuilder();
    }

    public interface IMessage : IMessageLite
    {
    }

    public interface IMessage<TMessage> : IMessage
    {
    }

    public interface IBuilderLite
    {
        IBuilderLite WeakMergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry);

        IMessageLite WeakBuildPartial();
    }
}
