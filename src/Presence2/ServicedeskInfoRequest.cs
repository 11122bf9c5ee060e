/*
 * Issues a parameterless servicedesk info request through a request base tied to
 * ServicedeskInfoStore. OnResult adds nothing and passes the result straight to the base handler.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    internal class ServicedeskInfoRequest : StoreBackedRequest<InfoRequest, ServicedeskInfoResponseEntry, ServicedeskInfoStore>
    {
        #region Construct/Destruct

        internal ServicedeskInfoRequest()
        {
            this.Mode = RequestKind.SERVICEDESK_INFO;
            this.Request = new InfoRequest();
        }
        #endregion

        protected override bool OnResult(ServicedeskInfoResponseEntry result)
        {
            return base.OnResult(result);
        }


    }
}
