/*
 * Requests the disclaimer with a SystemInfoRequest payload that takes no arguments. Result
 * handling is inherited from StoreBackedRequest typed with DisclaimerServerInfoStore.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;

    internal class GetDisclaimerRequest : StoreBackedRequest<SystemInfoRequest, GetDisclaimerServerResponeEntry, DisclaimerServerInfoStore>
    {
        internal GetDisclaimerRequest()
        {
            Mode = RequestKind.GetDisclaimer;
            Request = new SystemInfoRequest();
        }
    }
}
