/*
 * Fetches the contact pin info list and reports whether the EPID given at construction appears in
 * it. OnResult returns true only when some element's EPID equals myEPID. A null entry, a null list
 * or no match all give false.
 */
using System.Linq;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;

namespace Presence2
{
    internal class ContactPinInfoHandler : ApiRequestBase<EmptyGetRequest, ContactGetPinInfoListResponseEntry>
    {
        private string myEPID = string.Empty;

        internal ContactPinInfoHandler(string myEPID)
        {
            this.Mode = RequestKind.CONTACT_GET_PIN_INFO_LIST;
            Request = new EmptyGetRequest();
            this.myEPID = myEPID;
        }

        protected override bool OnResult(ContactGetPinInfoListResponseEntry responseEntry)
        {
            if (responseEntry == null || (responseEntry != null && responseEntry.ElementList == null))
            {
                return false;
            }
            else if (responseEntry != null && responseEntry.ElementList != null
                && responseEntry.ElementList.Any(x => x.EPID == myEPID))
            {
                return true;
            }
            return false;
        }



    }

}
