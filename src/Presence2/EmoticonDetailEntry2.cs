// Emoticon detail reply: the images of one pack.
namespace Presence2
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    [DataContract]
    internal class EmoticonDetailEntry2 : BaseJsonEntry
    {
        /// <summary>
        /// Not in the reply: the request stamps the pack id it asked for.
        /// </summary>
        public long EmoticonId;

        public long EmoticonID
        {
            get { return EmoticonId; }
        }

        [DataMember(Name = "emoticonDetailList")]
        public IEnumerable<DetailEntry> EmoticonDetailList = new List<DetailEntry>();

        [DataContract]
        public class DetailEntry : BaseJsonEntry
        {
            [DataMember(Name = "order")]
            public int Order;

            [DataMember(Name = "name")]
            public string Name = string.Empty;

            [DataMember(Name = "fileName")]
            public string FileName = string.Empty;

            [DataMember(Name = "updateTime")]
            public long UpdateTime;

            [DataMember(Name = "url")]
            public string Url = string.Empty;
        }
    }
}
