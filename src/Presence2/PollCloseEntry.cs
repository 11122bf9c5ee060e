// Poll close reply: the closed survey id, as in the create reply.
namespace Presence2
{
    using System.Runtime.Serialization;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    [DataContract]
    internal class PollCloseEntry : CreatePollResponseEntry
    {
    }
}
