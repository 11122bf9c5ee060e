// Body of a media chat message (file, image, emoticon), parsed from the message text.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Runtime.Serialization;

    [DataContract]
    public class MediaChatMessageEntry : BaseJsonEntry
    {
        [DataMember(Name = "media")]
        public MediaEntry Media = new MediaEntry();

        /// <summary>
        /// Emoticons name their file by SetID and EmoticonName; other media use Info or FileName.
        /// </summary>
        [DataContract]
        public class MediaEntry : BaseJsonEntry
        {
            [DataMember(Name = "type")]
            public string Type = string.Empty;

            [DataMember(Name = "url")]
            public string Url = string.Empty;

            [DataMember(Name = "text")]
            public string Text = string.Empty;

            [DataMember(Name = "fileName")]
            public string FileName = string.Empty;

            [DataMember(Name = "info")]
            public string Info = string.Empty;

            [DataMember(Name = "extension")]
            public string Extension = string.Empty;

            [DataMember(Name = "size")]
            public long Size;

            [DataMember(Name = "setID")]
            public string SetID = string.Empty;

            [DataMember(Name = "emoticonName")]
            public string EmoticonName = string.Empty;
        }
    }
}
