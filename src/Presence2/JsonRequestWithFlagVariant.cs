/*
 * Builds a GetState request whose payload, EnabledFlagRequest under the alias ToggleRequest2,
 * carries the flag; the BaseJsonEntry reply uses the inherited handling.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using ToggleRequest2 = Presence2.EnabledFlagRequest;

    internal class JsonRequestWithFlagVariant : ApiRequestBase<ToggleRequest2, BaseJsonEntry>
    {
        internal JsonRequestWithFlagVariant(bool isGetState)
        {
            Mode = RequestKind.GetState;
            Request = new ToggleRequest2(isGetState);
        }
    }
}
