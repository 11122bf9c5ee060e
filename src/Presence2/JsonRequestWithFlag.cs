/*
 * Builds a GetStateVersion request whose NotifyRequest payload carries the flag; the BaseJsonEntry
 * reply uses the inherited handling.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;

    internal class JsonRequestWithFlag : ApiRequestBase<NotifyRequest, BaseJsonEntry>
    {
        internal JsonRequestWithFlag(bool isGetVersion)
        {
            Mode = RequestKind.GetStateVersion;
            Request = new NotifyRequest(isGetVersion);
        }
    }
}
