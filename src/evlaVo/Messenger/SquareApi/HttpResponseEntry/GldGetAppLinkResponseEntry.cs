// App link reply of the directory server.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GldGetAppLinkResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "appLinks")]
        public IEnumerable<AppLinkInfoEntry> AppLinks;
    }

    [DataContract]
    public class AppLinkInfoEntry : BaseJsonEntry
    {
        [DataMember(Name = "pcLinkUrl")]
        public string PcLinkUrl = string.Empty;
    }
}
