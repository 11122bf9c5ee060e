/*
 * Sends a request that turns a sync flag on or off; nothing is changed locally afterwards.
 */
namespace Presence2
{
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility.Log;
    using Newtonsoft.Json.Linq;

    internal class SyncFlagCallback : ApiRequestBase<ToggleFlagRequest, BaseJsonEntry>
    {
        internal SyncFlagCallback(bool enabled)
        {
            this.Mode = RequestKind.SyncFlag;
            this.Request = new ToggleFlagRequest(enabled);
        }

        protected override bool OnResult(BaseJsonEntry response)
        {
            // The enabled value is not kept, so this override can only defer to the base result
            // handling.
            bool result = base.OnResult(response);
            return result;
        }
    }
}
