// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers
{
    using System;
    using System.IO;

    /// <summary>
    /// An immutable run of bytes (a bytes field).
    /// </summary>
    public sealed class ByteString
    {
        public static readonly ByteString Empty = new ByteString(new byte[0]);

        internal readonly byte[] Bytes;

        internal ByteString(byte[] bytes)
        {
            Bytes = bytes;
        }

        public static ByteString CopyFrom(byte[] bytes)
        {
            return new ByteString((byte[])bytes.Clone());
        }

        public byte[] ToByteArray()
        {
            return (byte[])Bytes.Clone();
        }
    }

    /// <summary>
    /// The messages here declare no extensions, so a registry holds nothing; it is passed along
    /// the parse calls as in the generated code.
    /// </summary>
    public sealed class ExtensionRegistry
    {
        public static readonly ExtensionRegistry Empty = new ExtensionRegistry();

        private ExtensionRegistry()
        {
        }

        public static ExtensionRegistry CreateInstance()
        {
            return new ExtensionRegistry();
        }
    }

    public static class ThrowHelper
    {
        public static void ThrowIfNull(object value, string name)
        {
            if (value == null)
            {
                throw new ArgumentNullException(name);
            }
        }
    }

    public class InvalidProtocolBufferException : IOException
    {
        internal InvalidProtocolBufferException(string message, Exception inner = null)
            : base(message, inner)
        {
        }

        public static InvalidProtocolBufferException InvalidTag()
        {
            return new InvalidProtocolBufferException("Protocol message contained an invalid tag (zero).");
        }
    }

    public static class WireFormat
    {
        public static bool IsEndGroupTag(uint tag)
        {
            return (tag & 7) == 4;
        }
    }
}
