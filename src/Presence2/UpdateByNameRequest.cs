/*
 * Sends a request carrying a sequence number and a location string, and on a successful result
 * notifies the shared manager with those same two stored values.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace Presence2
{
    internal class UpdateByNameRequest : ApiRequestBase<LongValueRequest, BaseJsonEntry>
    {
        private long _seq;
        private string _location = string.Empty;

        internal UpdateByNameRequest(long seq, string location)
        {
            // Both values are kept in fields so OnResult can pass them on after the response
            // arrives.
            _seq = seq;
            _location = location;

            this.Mode = RequestKind.New;
            this.Request = new LongValueRequest(seq, location);
        }

        protected override bool HandleErrorBody(string resultJson, out bool alreadyHandling)
        {
            bool result = base.HandleErrorBody(resultJson, out alreadyHandling);
            if (alreadyHandling) return result;

            // Errors the base class did not handle return false.
            return false;
        }

        protected override bool OnResult(BaseJsonEntry data)
        {
            SingletonLazy<SquareApiManager>.Instance.RaiseProfileByNameUpdated(_seq, _location);
            // The response body itself is not read.
            return true;
        }
    }
}
