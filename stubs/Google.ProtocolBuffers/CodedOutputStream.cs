// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using Google.ProtocolBuffers.Descriptors;
    using gp = global::Google.Protobuf;

    public interface ICodedOutputStream
    {
        /// <summary>
        /// A null value (an optional field that is not set) writes nothing.
        /// </summary>
        void WriteField(FieldType fieldType, int fieldNumber, string fieldName, object value);

        /// <summary>
        /// Writes each element with its own tag (not packed).
        /// </summary>
        void WriteArray(FieldType fieldType, int fieldNumber, string fieldName, IEnumerable list);

        void WriteInt64Array(int fieldNumber, string fieldName, IEnumerable<long> list);

        void WriteMessageArray<T>(int fieldNumber, string fieldName, IEnumerable<T> list) where T : IMessageLite;
    }

    /// <summary>
    /// Binary output over Google.Protobuf's CodedOutputStream, plus the size helpers.
    /// </summary>
    public sealed class CodedOutputStream : ICodedOutputStream
    {
        private readonly Stream stream;
        private readonly gp.CodedOutputStream output;

        internal CodedOutputStream(Stream stream)
        {
            this.stream = stream;
            output = new gp.CodedOutputStream(stream, true);
        }

        public void WriteField(FieldType fieldType, int fieldNumber, string fieldName, object value)
        {
            if (value == null)
            {
                return;
            }
            output.WriteTag(fieldNumber, WireTypeOf(fieldType));
            switch (fieldType)
            {
                case FieldType.Double: output.WriteDouble((double)value); break;
                case FieldType.Float: output.WriteFloat((float)value); break;
                case FieldType.Int64: output.WriteInt64((long)value); break;
                case FieldType.UInt64: output.WriteUInt64((ulong)value); break;
                case FieldType.Int32: output.WriteInt32((int)value); break;
                case FieldType.UInt32: output.WriteUInt32((uint)value); break;
                case FieldType.SInt32: output.WriteSInt32((int)value); break;
                case FieldType.SInt64: output.WriteSInt64((long)value); break;
                case FieldType.Bool: output.WriteBool((bool)value); break;
                case FieldType.String: output.WriteString((string)value); break;
                case FieldType.Bytes: output.WriteBytes(gp.UnsafeByteOperations.UnsafeWrap(((ByteString)value).Bytes)); break;
                case FieldType.Enum: output.WriteEnum(System.Convert.ToInt32(value)); break;
                case FieldType.Message:
                    IMessageLite message = (IMessageLite)value;
                    output.WriteLength(message.SerializedSize);
                    message.WriteTo(this);
                    break;
            }
        }

        public void WriteArray(FieldType fieldType, int fieldNumber, string fieldName, IEnumerable list)
        {
            foreach (object element in list)
            {
                WriteField(fieldType, fieldNumber, fieldName, element);
            }
        }

        public void WriteInt64Array(int fieldNumber, string fieldName, IEnumerable<long> list)
        {
            WriteArray(FieldType.Int64, fieldNumber, fieldName, list);
        }

        public void WriteMessageArray<T>(int fieldNumber, string fieldName, IEnumerable<T> list) where T : IMessageLite
        {
            WriteArray(FieldType.Message, fieldNumber, fieldName, list);
        }

        /// <summary>
        /// Copies bytes that are already wire-encoded (unknown fields) to the output.
        /// </summary>
        internal void WriteRawBytes(byte[] data)
        {
            output.Flush();
            stream.Write(data, 0, data.Length);
        }

        internal void Flush()
        {
            output.Flush();
        }

        public static int ComputeInt64SizeNoTag(long value)
        {
            return gp.CodedOutputStream.ComputeInt64Size(value);
        }

        public static int ComputeMessageSize(int fieldNumber, IMessageLite value)
        {
            return ComputeFieldSize(FieldType.Message, fieldNumber, value);
        }

        /// <summary>
        /// Size of one field: its tag plus its value (plus the length prefix for strings, bytes
        /// and messages); 0 for a null value, which is not written.
        /// </summary>
        public static int ComputeFieldSize(FieldType fieldType, int fieldNumber, object value)
        {
            if (value == null)
            {
                return 0;
            }
            int tag = gp.CodedOutputStream.ComputeTagSize(fieldNumber);
            switch (fieldType)
            {
                case FieldType.Double: return tag + 8;
                case FieldType.Float: return tag + 4;
                case FieldType.Int64: return tag + gp.CodedOutputStream.ComputeInt64Size((long)value);
                case FieldType.UInt64: return tag + gp.CodedOutputStream.ComputeUInt64Size((ulong)value);
                case FieldType.Int32: return tag + gp.CodedOutputStream.ComputeInt32Size((int)value);
                case FieldType.UInt32: return tag + gp.CodedOutputStream.ComputeUInt32Size((uint)value);
                case FieldType.SInt32: return tag + gp.CodedOutputStream.ComputeSInt32Size((int)value);
                case FieldType.SInt64: return tag + gp.CodedOutputStream.ComputeSInt64Size((long)value);
                case FieldType.Bool: return tag + 1;
                case FieldType.String: return tag + gp.CodedOutputStream.ComputeStringSize((string)value);
                case FieldType.Enum: return tag + gp.CodedOutputStream.ComputeEnumSize(System.Convert.ToInt32(value));
                default:
                    int length = fieldType == FieldType.Bytes ? ((ByteString)value).Bytes.Length : ((IMessageLite)value).SerializedSize;
                    return tag + gp.CodedOutputStream.ComputeLengthSize(length) + length;
            }
        }

        private static gp.WireFormat.WireType WireTypeOf(FieldType fieldType)
        {
            switch (fieldType)
            {
                case FieldType.Double: return gp.WireFormat.WireType.Fixed64;
                case FieldType.Float: return gp.WireFormat.WireType.Fixed32;
                case FieldType.String:
                case FieldType.Bytes:
                case FieldType.Message: return gp.WireFormat.WireType.LengthDelimited;
                default: return gp.WireFormat.WireType.Varint;
            }
        }
    }
}
