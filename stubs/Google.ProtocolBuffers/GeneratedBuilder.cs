// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers
{
    using System;
    using System.IO;
    using Google.ProtocolBuffers.Descriptors;
    using gp = global::Google.Protobuf;

    /// <summary>
    /// Base of the generated builders. The generated class reads its own fields by tag; this class
    /// turns bytes and streams into an input for it and keeps the unknown fields.
    /// </summary>
    public abstract class GeneratedBuilder<TMessage, TBuilder> : IBuilderLite
        where TMessage : GeneratedMessage<TMessage, TBuilder>
        where TBuilder : GeneratedBuilder<TMessage, TBuilder>
    {
        protected abstract TBuilder ThisBuilder { get; }

        protected abstract TMessage MessageBeingBuilt { get; }

        public abstract TBuilder Clear();

        public abstract TBuilder Clone();

        public abstract MessageDescriptor DescriptorForType { get; }

        public abstract TMessage DefaultInstanceForType { get; }

        public abstract TMessage BuildPartial();

        public abstract bool IsInitialized { get; }

        public abstract TBuilder MergeFrom(TMessage other);

        public abstract TBuilder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry);

        /// <summary>
        /// A message of another type is merged through its wire form, field number by field number.
        /// </summary>
        public virtual TBuilder MergeFrom(IMessage other)
        {
            TMessage same = other as TMessage;
            return same != null ? MergeFrom(same) : MergeFrom(other.ToByteArray());
        }

        public virtual TBuilder MergeFrom(ICodedInputStream input)
        {
            return MergeFrom(input, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(ByteString data)
        {
            return MergeFrom(data.ToByteArray(), ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(ByteString data, ExtensionRegistry extensionRegistry)
        {
            return MergeFrom(data.ToByteArray(), extensionRegistry);
        }

        public TBuilder MergeFrom(byte[] data)
        {
            return MergeFrom(data, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(byte[] data, ExtensionRegistry extensionRegistry)
        {
            return Merge(new gp.CodedInputStream(data), extensionRegistry);
        }

        public TBuilder MergeFrom(Stream input)
        {
            return MergeFrom(input, ExtensionRegistry.Empty);
        }

        public TBuilder MergeFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            return Merge(new gp.CodedInputStream(input, true), extensionRegistry);
        }

        public TBuilder MergeDelimitedFrom(Stream input)
        {
            return MergeDelimitedFrom(input, ExtensionRegistry.Empty);
        }

        /// <summary>
        /// Reads a varint length and then exactly that many bytes, so nothing past this message is
        /// taken from the stream.
        /// </summary>
        public TBuilder MergeDelimitedFrom(Stream input, ExtensionRegistry extensionRegistry)
        {
            int length = 0;
            for (int shift = 0; ; shift += 7)
            {
                int b = input.ReadByte();
                if (b < 0 || shift > 28)
                {
                    throw new InvalidProtocolBufferException("Truncated or malformed length prefix.");
                }
                length |= (b & 0x7F) << shift;
                if (b < 0x80)
                {
                    break;
                }
            }
            byte[] data = new byte[length];
            for (int read = 0, n; read < length; read += n)
            {
                n = input.Read(data, read, length - read);
                if (n <= 0)
                {
                    throw new InvalidProtocolBufferException("Truncated message.");
                }
            }
            return MergeFrom(data, extensionRegistry);
        }

        private TBuilder Merge(gp.CodedInputStream input, ExtensionRegistry extensionRegistry)
        {
            try
            {
                return MergeFrom(new CodedInputStream(input), extensionRegistry);
            }
            catch (gp.InvalidProtocolBufferException e)
            {
                throw new InvalidProtocolBufferException(e.Message, e);
            }
        }

        public TMessage Build()
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("Message is missing required fields.");
            }
            return BuildPartial();
        }

        public TMessage BuildParsed()
        {
            if (!IsInitialized)
            {
                throw new InvalidProtocolBufferException("Message is missing required fields.");
            }
            return BuildPartial();
        }

        public UnknownFieldSet UnknownFields
        {
            get { return MessageBeingBuilt.UnknownFields; }
            set { MessageBeingBuilt.SetUnknownFields(value); }
        }

        public TBuilder MergeUnknownFields(UnknownFieldSet unknownFields)
        {
            if (unknownFields.SerializedSize > 0)
            {
                UnknownFields = UnknownFieldSet.CreateBuilder(UnknownFields).MergeFrom(unknownFields).Build();
            }
            return ThisBuilder;
        }

        /// <summary>
        /// Copies one field this message does not declare into the set; false at an end-group tag.
        /// </summary>
        protected virtual bool ParseUnknownField(ICodedInputStream input, UnknownFieldSet.Builder unknownFields, ExtensionRegistry extensionRegistry, uint tag, string fieldName)
        {
            return unknownFields.MergeFieldFrom(tag, input);
        }

        /// <summary>
        /// The same for generated code that keeps no set of its own: the field goes straight into
        /// UnknownFields.
        /// </summary>
        protected bool ParseUnknownField(ICodedInputStream input, ExtensionRegistry extensionRegistry, uint tag, string fieldName)
        {
            UnknownFieldSet.Builder unknownFields = UnknownFieldSet.CreateBuilder(UnknownFields);
            if (!ParseUnknownField(input, unknownFields, extensionRegistry, tag, fieldName))
            {
                return false;
            }
            UnknownFields = unknownFields.Build();
            return true;
        }

        IBuilderLite IBuilderLite.WeakMergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
        {
            return MergeFrom(input, extensionRegistry);
        }

        IMessageLite IBuilderLite.WeakBuildPartial()
        {
            return BuildPartial();
        }
    }
}
