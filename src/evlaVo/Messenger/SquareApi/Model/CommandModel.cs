/*
 * Pulls commands out of a message that starts with one or more <JSON>...</JSON> blocks and turns
 * each into a CommandModel with Json.NET. GetJsonCommands scans consecutive blocks separated only
 * by whitespace and records the characters they cover. GetCommands deserializes each block, skips
 * failures, and copies that start and length onto its result. Enum properties go through
 * EnumJsonTypeConverter, which matches JSON strings against EnumJsonValue attributes. The file
 * also holds the ExampleVO data contract.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;

namespace evlaVo.Messenger.SquareApi.Model
{
    /// <summary>
    /// A list of parsed commands plus the span of the message they came from, copied over from
    /// JsonCommandCollection.
    /// </summary>
    public class CommandModelCollection : List<CommandModel>
    {
        private int _CommandStartIndex = 0;
        private int _CommandLength = 0;

        public int CommandStartIndex
        {
            get { return _CommandStartIndex; }
            set { _CommandStartIndex = value; }
        }

        public int CommandLength
        {
            get { return _CommandLength; }
            set { _CommandLength = value; }
        }
    }

    /// <summary>
    /// CommandStartIndex is 0 whenever blocks are found. CommandLength adds up each block's tags
    /// and content but not the whitespace between blocks.
    /// </summary>
    public class JsonCommandCollection : List<string>
    {
        private int _CommandStartIndex = 0; 
        private int _CommandLength = 0;

        public int CommandStartIndex
        {
            get { return _CommandStartIndex; }
            set { _CommandStartIndex = value; }
        }

        public int CommandLength
        {
            get { return _CommandLength; }
            set { _CommandLength = value; }
        }
    }

    public class CommandModel
    {

        private CommandType _commandType;
        private SendClientCommand _sndCl;

        public CommandModel()
        {
        }

        /// <summary>
        /// Read from the "COMMAND" key; the string is mapped to a CommandType member by its
        /// EnumJsonValue attribute.
        /// </summary>
        [JsonProperty("COMMAND")]
        [JsonConverter(typeof(EnumJsonTypeConverter))]
        public CommandType CommandType
        {
            get { return this._commandType; }
            set { this._commandType = value; }
        }

        [JsonProperty("SNDCL")]
        public SendClientCommand SendClientCommand
        {
            get { return this._sndCl; }
            set { this._sndCl = value; }
        }
    }

    public class SendClientCommand
    {
        #region Enum

        public enum ClientKind
        {
            /// <summary>
            /// JSON "CLDT" reads as Desktop and "CLMO" as Mobile.
            /// </summary>
            [EnumJsonValue("CLDT")]
            Desktop,
            [EnumJsonValue("CLMO")]
            Mobile
        }

        public enum ExtType
        {
            [EnumJsonValue("CSV")]
            Csv,
            [EnumJsonValue("COMPRESS")]
            Compress,
            None
        }

        #endregion

        private ClientKind _kind;
        private ExtType _ext;
        private string _acid;


        public SendClientCommand()
        {
        }

        [JsonProperty("KND")]
        [JsonConverter(typeof(EnumJsonTypeConverter))]
        public ClientKind Kind
        {
            get { return _kind; }
            set { _kind = value; }
        }

        /// <summary>
        /// When the TYPE key is missing, Type is filled with None. A TYPE value that is present
        /// must be "CSV" or "COMPRESS", because None has no mapped string and the converter throws
        /// on anything else.
        /// </summary>
        [JsonProperty("TYPE", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(ExtType.None)]
        [JsonConverter(typeof(EnumJsonTypeConverter))]
        public ExtType Type
        {
            get { return _ext; }
            set { _ext = value; }
        }

        [JsonProperty("ACPARTI_CHID")]
        public string ACID
        {
            get { return _acid; }
            set { _acid = value; }
        }
    }

    public static class CommandParser
    {
        /// <summary>
        /// Returns an empty collection with start and length 0 when there are no blocks. A block
        /// that fails to parse is logged and skipped, and null results are dropped. The span still
        /// covers every block that was found.
        /// </summary>
        public static CommandModelCollection GetCommands(string msg)
        {
            CommandModelCollection commands = new CommandModelCollection();

            JsonCommandCollection jsonCommands = GetJsonCommands(msg);
            if (jsonCommands.Count == 0)
            {
                return commands;
            }

            foreach (string json in jsonCommands)
            {
                try
                {
                    CommandModel cmd = JsonConvert.DeserializeObject<CommandModel>(json);
                    if(cmd != null)
                    {
                        commands.Add(cmd);
                    }
                }
                catch
                {
                    Utility.Log.AppLog.Error("command parser error");
                }
            }

            commands.CommandLength = jsonCommands.CommandLength;
            commands.CommandStartIndex = jsonCommands.CommandStartIndex;

            return commands;
        }

        private static JsonCommandCollection GetJsonCommands(string jsonMsg)
        {
            JsonCommandCollection result = new JsonCommandCollection();

            // MsgType:GENE --> (MSG) can have another commands
            if (jsonMsg.StartsWith("<JSON>"))
            {
                result.CommandStartIndex = 0;

                // 6 is the length of "<JSON>", so the scan begins right after the opening tag.
                int searchStartIndex = 6;

                while (true)
                {
                    int endStartIndex = jsonMsg.IndexOf("</JSON>", searchStartIndex);

                    // A missing closing tag (-1) or an empty block such as "<JSON></JSON>", where
                    // the index equals the start, ends the scan without adding anything.
                    if (endStartIndex > searchStartIndex)
                    {
                        result.Add(jsonMsg.Substring(searchStartIndex, endStartIndex - searchStartIndex));
                        // 7 is the length of "</JSON>". For "<JSON>{}</JSON>", the start is 6 and
                        // the end is 8, which adds (8+7-6)+6 = 15, the full length.
                        result.CommandLength += ((endStartIndex + 7 - searchStartIndex) + 6);
                    }
                    else
                    {
                        return result;
                    }

                    // After a block, whitespace is skipped. Only another "<JSON>" continues the
                    // scan; any other character or the end of the string returns what was found.
                    for (int i = endStartIndex + 7; i <= jsonMsg.Length; i++)
                    {
                        if (i >= jsonMsg.Length)
                            return result;

                        char c = jsonMsg[i];

                        if (c == ' ' || c == '\t' || c == '\r' || c == '\n')
                            continue;
                        else if (c == '<')
                        {
                            // Checking the bounds first stops Substring from throwing near the end
                            // of the message.
                            if (i + 6 <= jsonMsg.Length && jsonMsg.Substring(i, 6) == "<JSON>")
                            {
                                searchStartIndex = i + 6;
                                break;
                            }
                            else
                            {
                                return result;
                            }
                        }
                        else
                        {
                            return result;
                        }
                    }

                }
            }

            return result;
        }
    }

    [AttributeUsageAttribute(AttributeTargets.Field)]
    public class EnumJsonValueAttribute : System.Attribute
    {
        public EnumJsonValueAttribute(string val)
        {
            this.EnumValue = val;
        }

        public string EnumValue { get; set; }
    }

    public class EnumJsonTypeConverter : JsonConverter
    {

        public EnumJsonTypeConverter()
        {
        }

        /// <summary>
        /// Reports support only for the string type.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return (objectType == typeof(string));
        }

        /// <summary>
        /// Walks the public fields of the target enum and returns the first whose EnumJsonValue
        /// equals the JSON string exactly, with case counting. For example, "COMPRESS" gives
        /// ExtType.Compress. If nothing matches, it throws JsonReaderException, which GetCommands
        /// catches and logs.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            string val = (string)reader.Value;
            FieldInfo[] fields = objectType.GetFields();
            foreach (FieldInfo fi in fields)
            {
                Object[] objects = fi.GetCustomAttributes(typeof(EnumJsonValueAttribute), false);
                foreach (Object o in objects)
                {
                    EnumJsonValueAttribute attr = o as EnumJsonValueAttribute;
                    String enumVal = attr.EnumValue;
                    if (val == enumVal)
                    {
                        return fi.GetValue(null);
                    }
                }
            }

            throw new JsonReaderException("Json Reader - failed to parse enum value");
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }
    }


    /// <summary>
    /// Data contract that maps JSON keys to fields, with a nested ResponseVO under "responseVO".
    /// </summary>
    [DataContractAttribute]
    public class ExampleVO : HttpResponseEntry.BaseJsonEntry
    {
        [DataMemberAttribute(Name = "rspsExmpCn")]
        public string RspsExmpCn = string.Empty;

        [DataMemberAttribute(Name = "rspsExmpId")]
        public string RspsExmpId = string.Empty;

        [DataMemberAttribute(Name = "rspsExmpAlignNo")]
        public int RspsExmpAlignNo;

        [DataMemberAttribute(Name = "rspsCnt")]
        public int RspsCnt;

        [DataMemberAttribute(Name = "chosenFlag")]
        public string ChosenFlag = string.Empty;

        [DataMemberAttribute(Name = "responseVO")]
        public ResponseVO RespVO;
    }
}
