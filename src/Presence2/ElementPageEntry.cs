// One page of poll respondents.
namespace Presence2
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    [DataContract]
    internal class ElementPageEntry : BaseJsonEntry
    {
        [DataMember(Name = "elements")]
        public IEnumerable<element> elements = new List<element>();

        [DataMember(Name = "totalElements")]
        public int totalElements;

        [DataMember(Name = "pageNumber")]
        public int pageNumber;

        [DataMember(Name = "totalPages")]
        public int totalPages;

        [DataContract]
        public class element : BaseJsonEntry
        {
            [DataMember(Name = "cnvtEpid")]
            public string cnvtEpid = string.Empty;
        }
    }
}
