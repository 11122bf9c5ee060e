// Pinned contact info list reply.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ContactGetPinInfoListResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "elementList")]
        public IEnumerable<PinInfoEntry> ElementList;

        [DataContract]
        public class PinInfoEntry : BaseJsonEntry
        {
            [DataMember(Name = "epid")]
            public string EPID = string.Empty;
        }
    }
}
