// Meeting enter replies: the host link, or else a return code with the meeting link.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Runtime.Serialization;

    [DataContract]
    public class HostEnterResponse : BaseJsonEntry
    {
        [DataMember(Name = "hostEnterUrl")]
        public string HostEnterUrl = string.Empty;
    }

    [DataContract]
    public class RtnCodeResponse : BaseJsonEntry
    {
        [DataMember(Name = "rtnCode")]
        public ReturnCode RtnCode = new ReturnCode();

        [DataMember(Name = "rtnData")]
        public ReturnData RtnData = new ReturnData();

        [DataContract]
        public class ReturnCode : BaseJsonEntry
        {
            [DataMember(Name = "code")]
            public string Code = string.Empty;

            [DataMember(Name = "message")]
            public string Message = string.Empty;
        }

        [DataContract]
        public class ReturnData : BaseJsonEntry
        {
            [DataMember(Name = "knoxmeetingUrl")]
            public string KnoxmeetingUrl = string.Empty;
        }
    }
}
