/*
 * Requests profiles for a sequence of profile IDs and saves a non-empty response into
 * ProfileStore. The same ID sequence is kept so that, when the response is null or holds no
 * profiles, the requested IDs go to the debug log instead. OnResult returns true in both cases.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    internal class ProfileResponseHandler : ApiRequestBase<IdListRequest, GetMultipleProfileResponseEntry>
    {

        private IEnumerable<long> profileIDs;

        internal ProfileResponseHandler(IEnumerable<long> profileIDs)
        {
            this.Mode = RequestKind.MEMBER_GET_MULTIPLE;
            Request = new IdListRequest(profileIDs);
            this.profileIDs = profileIDs;
        }

        protected override bool OnResult(GetMultipleProfileResponseEntry responseEntry)
        {
            if (responseEntry == null || responseEntry.profileList == null || responseEntry.profileList.Count() == 0)
            {
                var sb = new StringBuilder();
                foreach (long profileID in profileIDs)
                {
                    // Each ID gets a leading separator, so IDs 5 and 7 log as ", 5, 7".
                    sb.AppendFormat(", {0}", profileID);
                }
                AppLog.Debug(nameof(GetMultipleProfileResponseEntry), sb.ToString());
                return true;
            }

            ProfileStore.Save(responseEntry);

            return true;
        }
    }


}
