// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers.Descriptors
{
    using System.Collections.Generic;
    using gpr = global::Google.Protobuf.Reflection;

    /// <summary>
    /// The field types the generated code reads and writes.
    /// </summary>
    public enum FieldType
    {
        Double,
        Float,
        Int64,
        UInt64,
        Int32,
        UInt32,
        SInt32,
        SInt64,
        Bool,
        String,
        Bytes,
        Enum,
        Message,
    }

    /// <summary>
    /// A plain holder: the name of a schema file and its message types. Nothing that reads or
    /// writes a message uses it.
    /// </summary>
    public sealed class FileDescriptor
    {
        public delegate ExtensionRegistry InternalDescriptorAssigner(FileDescriptor descriptor);

        internal FileDescriptor(string name, IList<MessageDescriptor> messageTypes)
        {
            Name = name;
            MessageTypes = messageTypes;
        }

        public string Name { get; private set; }

        public IList<MessageDescriptor> MessageTypes { get; private set; }

        /// <summary>
        /// Decodes a serialized FileDescriptorProto and hands the result to the assigner, which
        /// fills the generated file's static descriptor fields.
        /// </summary>
        public static FileDescriptor InternalBuildGeneratedFileFrom(byte[] descriptorData, FileDescriptor[] dependencies, InternalDescriptorAssigner descriptorAssigner)
        {
            gpr.FileDescriptorProto proto = gpr.FileDescriptorProto.Parser.ParseFrom(descriptorData);
            List<MessageDescriptor> messageTypes = new List<MessageDescriptor>();
            foreach (gpr.DescriptorProto message in proto.MessageType)
            {
                messageTypes.Add(new MessageDescriptor(string.IsNullOrEmpty(proto.Package) ? message.Name : proto.Package + "." + message.Name));
            }
            FileDescriptor file = new FileDescriptor(proto.Name, messageTypes.AsReadOnly());
            descriptorAssigner(file);
            return file;
        }
    }

    public sealed class MessageDescriptor
    {
        internal MessageDescriptor(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; private set; }
    }
}
