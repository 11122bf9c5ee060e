/*
 * Looks up users for a list of login ids through a store-backed request, logs how many were
 * requested and returned along with a short email prefix and user id for each, then passes the
 * response to the base class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Log;

namespace Presence2
{
    #region "-RESPONSE SearchLoginIdHandler"

    internal class SearchLoginIdHandler : StoreBackedRequest<StringListRequest, SearchLoginIDResponseEntry, SearchLoginIDStore>
    {
        #region FIELD

        /// <summary>
        /// Kept only to report the requested count in the log.
        /// </summary>
        private List<string> loginIdList;

        #endregion //FIELD

        #region CONSTRUCTOR, DESTRUCTOR

        internal SearchLoginIdHandler(List<string> httpRequestLoginIdList, string description)
        {
            Mode = RequestKind.SearchLoginId;
            loginIdList = httpRequestLoginIdList;
            // The list's own count is passed as the request count.
            Request = new StringListRequest(httpRequestLoginIdList, httpRequestLoginIdList.Count, description);
        }
        #endregion //CONSTRUCTOR, DESTRUCTOR

        #region PROTECTED METHOD

        protected override bool OnResult(SearchLoginIDResponseEntry responseEntry)
        {
            if (responseEntry != null)
            {
                var logen = this.loginIdList.Count;
                // Counts the users actually returned, to set against the number requested in the
                // log line.
                var prolen = responseEntry.UserSearchResults.Users.Count();

                System.Text.StringBuilder resp = new StringBuilder();
                resp.AppendFormat("Copy request[{0}] => response[{1}]", logen, prolen).AppendLine();


                foreach (var item in responseEntry.UserSearchResults.Users)
                {
                    // Only the first three characters of each email are logged, so "abcdef"
                    // becomes "abc"; emails of three characters or fewer are logged in full.
                    resp.AppendFormat("Copy[{0}] userId[{1}]", item.email.Length>3?item.email.Substring(0,3):item.email,item.userId).AppendLine();
                }
                AppLog.Info(resp.ToString());

            }

            // The base handling runs for every response, including null; the logging above only
            // runs for a non-null one.
            return base.OnResult(responseEntry);
        }
        #endregion //PROTECTED METHOD


    }

    #endregion //"-RESPONSE SearchLoginIdHandler"
}
