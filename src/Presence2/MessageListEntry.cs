/*
 * Holds a parsed message list response: a sequence of messages and a flag saying whether more
 * exist. Each message carries its id, type, sender, timestamp, mentioned users, reaction counts,
 * body and two string keys. ToDisplayText turns the whole list into text, one line per message
 * from FormatText, then a last line showing the flag. Fields map to JSON keys through their
 * DataMember and JsonProperty names.
 */
namespace Presence2
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Newtonsoft.Json;
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    internal class MessageListEntry : BaseJsonEntry
    {
        [DataMember(Name = "messages")]
        public IEnumerable<InternalMessage> Messages;

        [DataMember(Name = "hasmore")]
        public bool HasMore;

        /// <summary>
        /// Messages must be non-null here, because the loop enumerates it without a check. An empty
        /// sequence yields only the flag line.
        /// </summary>
        internal string ToDisplayText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (InternalMessage message in this.Messages)
            {
                sb.AppendLine(message.FormatText());
            }
            // HasMore is the single argument to the format string read from StringResources.
            sb.AppendFormat(StringResources.ReadPrefixedString(52025), this.HasMore).AppendLine();

            return sb.ToString();
        }


        [DataContract]
        public class InternalMessage : BaseJsonEntry
        {
            [JsonProperty(PropertyName = "msgid")]
            [DataMember(Name = "msgid")]
            public long Id;
           
            [DataMember(Name = "msgtype")]
            [JsonProperty(PropertyName = "msgtype")]
            public int MessageType;

            [JsonProperty(PropertyName = "sender")]
            [DataMember(Name = "sender")]
            public long SenderId;

            [DataMember(Name = "msgtmsp")]
            [JsonProperty(PropertyName = "msgtmsp")]
            public long Timestamp;

            [JsonProperty(PropertyName = "mentionedUserIds")]
            [DataMember(Name = "mentionedUserIds")]
            public IEnumerable<long> MentionedUserIds;

            [JsonProperty(PropertyName = "reactionCounts")]
            [DataMember(Name = "reactionCounts")]
            public IEnumerable<ReactionCountEntry> ReactionCounts;

            [DataMember(Name = "msgbody")]
            [JsonProperty(PropertyName = "msgbody")]
            public string Content = string.Empty;

            [JsonProperty(PropertyName = "cpaasMsgType")]
            [DataMember(Name = "cpaasMsgType")]
            public string CpaasMessageType = string.Empty;

            [DataMember(Name = "msgkey")]
            [JsonProperty(PropertyName = "msgkey")]
            public string MsgKey = string.Empty;

            internal string FormatText()
            {
                StringBuilder sb = new StringBuilder();

                // Five values are passed in this order: Id, MessageType, Content, SenderId,
                // Timestamp. Mentions, reactions and keys are left out of the text.
                sb.AppendFormat(StringResources.ReadPrefixedString(52052), new Object[] {this.Id,
                    this.MessageType,
                    this.Content,
                    this.SenderId,
                    this.Timestamp,
                });

                return sb.ToString();
            }

            /// <summary>
            /// One reaction tally per emoji, with Emoji held as a long. MessageSyncHandler passes
            /// these to ChatMessageStore as they are.
            /// </summary>
            [DataContract]
            public class ReactionCountEntry : BaseJsonEntry
            {
                [JsonProperty(PropertyName = "emoji")]
                [DataMember(Name = "emoji")]
                public long Emoji;
                [DataMember(Name = "count")]
                [JsonProperty(PropertyName = "count")]
                public int Count;
                [JsonProperty(PropertyName = "isMine")]
                [DataMember(Name = "isMine")]
                public bool IsMine;
            }
        }
    }
}
