// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers
{
    using System.IO;
    using Google.ProtocolBuffers.FieldAccess;

    /// <summary>
    /// Base of the generated message classes. The field accessor table is only held, never read:
    /// reading, writing and sizing go through the members each generated class overrides.
    /// </summary>
    public abstract class GeneratedMessage<TMessage, TBuilder> : IMessage<TMessage>
        where TMessage : GeneratedMessage<TMessage, TBuilder>
        where TBuilder : GeneratedBuilder<TMessage, TBuilder>
    {
        private UnknownFieldSet unknownFields = UnknownFieldSet.DefaultInstance;

        public abstract TMessage DefaultInstanceForType { get; }

        protected abstract TMessage ThisMessage { get; }

        protected abstract FieldAccessorTable<TMessage, TBuilder> InternalFieldAccessors { get; }

        public abstract bool IsInitialized { get; }

        public abstract int SerializedSize { get; }

        public abstract void WriteTo(ICodedOutputStream output);

        public abstract TBuilder CreateBuilderForType();

        public abstract TBuilder ToBuilder();

        public UnknownFieldSet UnknownFields
        {
            get { return unknownFields; }
        }

        internal void SetUnknownFields(UnknownFieldSet fieldSet)
        {
            unknownFields = fieldSet;
        }

        public byte[] ToByteArray()
        {
            MemoryStream stream = new MemoryStream(SerializedSize);
            CodedOutputStream output = new CodedOutputStream(stream);
            WriteTo(output);
            output.Flush();
            return stream.ToArray();
        }

        IBuilderLite IMessageLite.WeakToBuilder()
        {
            return ToBuilder();
        }

        public override string ToString()
        {
            return this.ToJson();
        }
    }
}
