// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers.FieldAccess
{
    using Google.ProtocolBuffers.Descriptors;

    /// <summary>
    /// A plain holder of a message's descriptor and its property names; no reflection is done.
    /// </summary>
    public sealed class FieldAccessorTable<TMessage, TBuilder>
        where TMessage : GeneratedMessage<TMessage, TBuilder>
        where TBuilder : GeneratedBuilder<TMessage, TBuilder>
    {
        public FieldAccessorTable(MessageDescriptor descriptor, string[] propertyNames)
        {
            Descriptor = descriptor;
            PropertyNames = propertyNames;
        }

        public MessageDescriptor Descriptor { get; private set; }

        public string[] PropertyNames { get; private set; }
    }
}
