// Schedule list reply. ScheduleListRequest wraps the bare list body as responseVO before parsing;
// no member of a schedule is read, so each keeps what the server sent.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Newtonsoft.Json.Linq;

    [DataContract]
    public class GetScheduleListResponseEntry : BaseJsonEntry
    {
        [DataMember(Name = "responseVO")]
        public IEnumerable<IDictionary<string, JToken>> Schedules = new List<IDictionary<string, JToken>>();
    }
}
