// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers
{
    using System.IO;
    using gp = global::Google.Protobuf;

    /// <summary>
    /// The fields a message read but does not declare, kept as they were on the wire so that
    /// writing the message again gives them back.
    /// </summary>
    public sealed class UnknownFieldSet
    {
        internal static readonly UnknownFieldSet DefaultInstance = new UnknownFieldSet(new byte[0]);

        private readonly byte[] data;

        private UnknownFieldSet(byte[] data)
        {
            this.data = data;
        }

        public int SerializedSize
        {
            get { return data.Length; }
        }

        public void WriteTo(ICodedOutputStream output)
        {
            if (data.Length > 0)
            {
                ((CodedOutputStream)output).WriteRawBytes(data);
            }
        }

        public static Builder CreateBuilder(UnknownFieldSet original)
        {
            return new Builder().MergeFrom(original);
        }

        public sealed class Builder
        {
            private readonly MemoryStream data = new MemoryStream();

            internal Builder MergeFrom(UnknownFieldSet other)
            {
                data.Write(other.data, 0, other.data.Length);
                return this;
            }

            /// <summary>
            /// Copies the field whose tag was just read; false (nothing copied) at an end-group tag.
            /// </summary>
            internal bool MergeFieldFrom(uint tag, ICodedInputStream input)
            {
                using (gp.CodedOutputStream output = new gp.CodedOutputStream(data, true))
                {
                    return Copy(tag, ((CodedInputStream)input).Input, output);
                }
            }

            private static bool Copy(uint tag, gp.CodedInputStream input, gp.CodedOutputStream output)
            {
                switch (gp.WireFormat.GetTagWireType(tag))
                {
                    case gp.WireFormat.WireType.EndGroup:
                        return false;
                    case gp.WireFormat.WireType.Varint:
                        output.WriteTag(tag);
                        output.WriteUInt64(input.ReadUInt64());
                        break;
                    case gp.WireFormat.WireType.Fixed64:
                        output.WriteTag(tag);
                        output.WriteFixed64(input.ReadFixed64());
                        break;
                    case gp.WireFormat.WireType.Fixed32:
                        output.WriteTag(tag);
                        output.WriteFixed32(input.ReadFixed32());
                        break;
                    case gp.WireFormat.WireType.LengthDelimited:
                        output.WriteTag(tag);
                        output.WriteBytes(input.ReadBytes());
                        break;
                    case gp.WireFormat.WireType.StartGroup:
                        output.WriteTag(tag);
                        uint inner;
                        do
                        {
                            inner = input.ReadTag();
                            if (inner == 0)
                            {
                                throw new InvalidProtocolBufferException("Truncated group.");
                            }
                        }
                        while (Copy(inner, input, output));
                        output.WriteTag(inner);
                        break;
                    default:
                        throw InvalidProtocolBufferException.InvalidTag();
                }
                return true;
            }

            public UnknownFieldSet Build()
            {
                return new UnknownFieldSet(data.ToArray());
            }
        }
    }
}
