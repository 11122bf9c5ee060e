// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers
{
    using System.Collections.Generic;
    using Google.ProtocolBuffers.Descriptors;
    using gp = global::Google.Protobuf;

    public interface ICodedInputStream
    {
        /// <summary>
        /// False at the end of the input. The name is always null: this input is binary only.
        /// </summary>
        bool ReadTag(out uint fieldTag, out string fieldName);

        /// <summary>
        /// T may be the field's type or its Nullable form (an optional field whose null means
        /// "not set").
        /// </summary>
        bool ReadPrimitiveField<T>(FieldType fieldType, ref T value);

        void ReadPrimitiveArray<T>(FieldType fieldType, uint fieldTag, string fieldName, ICollection<T> list);

        void ReadInt64Array(uint fieldTag, string fieldName, ICollection<long> list);

        /// <summary>
        /// Reads a length-delimited message and merges it over the prototype (a field's current
        /// value or the default instance).
        /// </summary>
        T ReadMessage<T>(T prototype, ExtensionRegistry extensionRegistry) where T : IMessageLite;

        void ReadMessageArray<T>(uint fieldTag, string fieldName, ICollection<T> list, T messageType, ExtensionRegistry extensionRegistry) where T : IMessageLite;
    }

    /// <summary>
    /// Binary input over Google.Protobuf's CodedInputStream.
    /// </summary>
    public sealed class CodedInputStream : ICodedInputStream
    {
        internal readonly gp.CodedInputStream Input;

        internal CodedInputStream(gp.CodedInputStream input)
        {
            Input = input;
        }

        public bool ReadTag(out uint fieldTag, out string fieldName)
        {
            fieldName = null;
            fieldTag = Input.ReadTag();
            return fieldTag != 0;
        }

        public bool ReadPrimitiveField<T>(FieldType fieldType, ref T value)
        {
            value = As<T>(fieldType, ReadValue(fieldType));
            return true;
        }

        /// <summary>
        /// Accepts one element per tag and, for numeric types, the packed form (one
        /// length-delimited run of values).
        /// </summary>
        public void ReadPrimitiveArray<T>(FieldType fieldType, uint fieldTag, string fieldName, ICollection<T> list)
        {
            if (gp.WireFormat.GetTagWireType(fieldTag) == gp.WireFormat.WireType.LengthDelimited && fieldType != FieldType.String && fieldType != FieldType.Bytes)
            {
                CodedInputStream packed = new CodedInputStream(Input.ReadBytes().CreateCodedInput());
                while (!packed.Input.IsAtEnd)
                {
                    list.Add(As<T>(fieldType, packed.ReadValue(fieldType)));
                }
            }
            else
            {
                list.Add(As<T>(fieldType, ReadValue(fieldType)));
            }
        }

        public void ReadInt64Array(uint fieldTag, string fieldName, ICollection<long> list)
        {
            ReadPrimitiveArray(FieldType.Int64, fieldTag, fieldName, list);
        }

        public T ReadMessage<T>(T prototype, ExtensionRegistry extensionRegistry) where T : IMessageLite
        {
            CodedInputStream body = new CodedInputStream(Input.ReadBytes().CreateCodedInput());
            return (T)prototype.WeakToBuilder().WeakMergeFrom(body, extensionRegistry).WeakBuildPartial();
        }

        public void ReadMessageArray<T>(uint fieldTag, string fieldName, ICollection<T> list, T messageType, ExtensionRegistry extensionRegistry) where T : IMessageLite
        {
            list.Add(ReadMessage(messageType, extensionRegistry));
        }

        /// <summary>
        /// An enum is read as an int and turned into the generated enum type (values it does not
        /// name are kept as they are).
        /// </summary>
        private static T As<T>(FieldType fieldType, object value)
        {
            if (fieldType == FieldType.Enum)
            {
                value = System.Enum.ToObject(System.Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), value);
            }
            return (T)value;
        }

        private object ReadValue(FieldType fieldType)
        {
            switch (fieldType)
            {
                case FieldType.Double: return Input.ReadDouble();
                case FieldType.Float: return Input.ReadFloat();
                case FieldType.Int64: return Input.ReadInt64();
                case FieldType.UInt64: return Input.ReadUInt64();
                case FieldType.Int32: return Input.ReadInt32();
                case FieldType.UInt32: return Input.ReadUInt32();
                case FieldType.SInt32: return Input.ReadSInt32();
                case FieldType.SInt64: return Input.ReadSInt64();
                case FieldType.Bool: return Input.ReadBool();
                case FieldType.String: return Input.ReadString();
                case FieldType.Bytes: return new ByteString(Input.ReadBytes().ToByteArray());
                case FieldType.Enum: return Input.ReadEnum();
                default: throw new System.ArgumentException("Not a primitive field type: " + fieldType);
            }
        }
    }
}
