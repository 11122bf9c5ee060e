// Schedule list reply. ScheduleListRequest wraps the bare body before parsing; no member of it is read.
namespace evlaVo.Messenger.SquareApi.HttpResponseEntry
{
    using System.Runtime.Serialization;

    [DataContract]
    public class GetScheduleListResponseEntry : BaseJsonEntry
    {
    }
}
