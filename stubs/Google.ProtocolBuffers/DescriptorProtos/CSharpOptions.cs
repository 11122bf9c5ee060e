// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers.DescriptorProtos
{
    using Google.ProtocolBuffers.Descriptors;

    /// <summary>
    /// The C# options schema, which generated files list as a dependency. Its options only steer
    /// code generation, so it brings no message types and no extensions here.
    /// </summary>
    public static class CSharpOptions
    {
        private static readonly FileDescriptor descriptor = new FileDescriptor("google/protobuf/csharp_options.proto", new MessageDescriptor[0]);

        public static FileDescriptor Descriptor
        {
            get { return descriptor; }
        }

        public static void RegisterAllExtensions(ExtensionRegistry registry)
        {
        }
    }
}
