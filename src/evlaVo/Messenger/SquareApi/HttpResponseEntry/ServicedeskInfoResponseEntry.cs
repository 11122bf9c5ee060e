// Service desk list reply. No member of an item is read by the library.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ServicedeskInfoResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "servicedesk")]
        public IEnumerable<ServicedeskEntry> Servicedesk = new List<ServicedeskEntry>();
    }

    [DataContract]
    public class ServicedeskEntry : BaseJsonEntry
    {
    }
}
