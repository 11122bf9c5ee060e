// Stand-in for the protobuf-csharp-port runtime (Google.ProtocolBuffers), written from its callers in this project.
namespace Google.ProtocolBuffers
{
    using System;
    using System.Collections;
    using System.Globalization;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// JSON text of a message for logs. Without descriptors, the fields are found from the
    /// generated members: X with HasX (optional, written when set) and XList with XCount
    /// (repeated, written when not empty).
    /// </summary>
    public static class Extensions
    {
        public static string ToJson(this IMessageLite message)
        {
            StringBuilder text = new StringBuilder();
            WriteValue(text, message);
            return text.ToString();
        }

        private static void WriteMessage(StringBuilder text, object message)
        {
            Type type = message.GetType();
            string separator = "{";
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                string name = property.Name;
                PropertyInfo has = type.GetProperty("Has" + name);
                PropertyInfo count = name.EndsWith("List", StringComparison.Ordinal) ? type.GetProperty(name.Substring(0, name.Length - 4) + "Count") : null;
                if (has != null ? !(bool)has.GetValue(message, null) : count == null || (int)count.GetValue(message, null) == 0)
                {
                    continue;
                }
                if (has == null)
                {
                    name = name.Substring(0, name.Length - 4);
                }
                text.Append(separator).Append('"').Append(char.ToLowerInvariant(name[0])).Append(name, 1, name.Length - 1).Append("\":");
                WriteValue(text, property.GetValue(message, null));
                separator = ",";
            }
            text.Append(separator == "{" ? "{}" : "}");
        }

        private static void WriteValue(StringBuilder text, object value)
        {
            if (value is IMessageLite)
            {
                WriteMessage(text, value);
            }
            else if (value is string)
            {
                WriteString(text, (string)value);
            }
            else if (value is ByteString)
            {
                WriteString(text, Convert.ToBase64String(((ByteString)value).Bytes));
            }
            else if (value is Enum)
            {
                WriteString(text, value.ToString());
            }
            else if (value is bool)
            {
                text.Append((bool)value ? "true" : "false");
            }
            else if (value is IEnumerable)
            {
                string separator = "[";
                foreach (object element in (IEnumerable)value)
                {
                    text.Append(separator);
                    WriteValue(text, element);
                    separator = ",";
                }
                text.Append(separator == "[" ? "[]" : "]");
            }
            else
            {
                text.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        private static void WriteString(StringBuilder text, string value)
        {
            text.Append('"');
            foreach (char c in value)
            {
                if (c == '"' || c == '\\')
                {
                    text.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    text.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                }
                else
                {
                    text.Append(c);
                }
            }
            text.Append('"');
        }
    }
}
