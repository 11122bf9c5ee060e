// Emoticon pack list reply.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetEmoticonListResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "emoticonList")]
        public IEnumerable<EmoticonListEntry> EmoticonList = new List<EmoticonListEntry>();
    }

    /// <summary>
    /// One pack. Its files (preview icon, image pack, hash) are told apart by Name or Type in Downloads.
    /// </summary>
    [DataContract]
    public class EmoticonListEntry : BaseJsonEntry
    {
        [DataMember(Name = "emoticonId")]
        public long EmoticonId;

        [DataMember(Name = "name")]
        public string Name = string.Empty;

        [DataMember(Name = "enName")]
        public string EnName = string.Empty;

        [DataMember(Name = "description")]
        public string Description = string.Empty;

        [DataMember(Name = "enDescription")]
        public string EnDescription = string.Empty;

        [DataMember(Name = "updateTime")]
        public long UpdateTime;

        [DataMember(Name = "downloads")]
        public IEnumerable<DownloadEntry> Downloads = new List<DownloadEntry>();

        [DataContract]
        public class DownloadEntry : BaseJsonEntry
        {
            [DataMember(Name = "name")]
            public string Name = string.Empty;

            [DataMember(Name = "type")]
            public string Type = string.Empty;

            [DataMember(Name = "url")]
            public string Url = string.Empty;

            [DataMember(Name = "size")]
            public long Size;
        }
    }
}
