/*
 * Request handlers for profile update times, contact searches, group reordering and a single-value
 * JSON call, each built on ApiRequestBase. Every constructor sets Mode and builds the typed
 * Request, and OnResult acts on the parsed response. The two contact search handlers write the
 * response's users into GroupAndContactStore, then read each one back into searchResult for the
 * caller. The profile update time handler compares server times with stored contacts and runs a
 * follow-up ProfileResponseHandler for any that are stale.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.Utility.Log;
using Newtonsoft.Json;
using JsonResponseEntry = Presence2.PlaceholderJsonEntry;

namespace Presence2
{
    #region "-RESPONSE ProfileUpdateTimeHandler"

    /// <summary>
    /// Asks for the profile update times of the given users, then fetches full profiles only for
    /// users whose server time is newer or who are bots whose commands are not yet initialised.
    /// </summary>
    internal class ProfileUpdateTimeHandler : ApiRequestBase<IdBatchRequest, GetProfileUpdateTimeResponseEntry>
    {
        #region "Field"

        /// <summary>
        /// Kept so the requested ids can be logged when the server returns no times.
        /// </summary>
        IEnumerable<long> profileUpdateTimeUserIdList;

        #endregion "Field"

        #region "Constructor, Destructor"

        internal ProfileUpdateTimeHandler(IEnumerable<long> profileUpdateTimeUserIdList)
        {
            this.Mode = RequestKind.ProfileUpdateTime;

            this.Request = new IdBatchRequest(profileUpdateTimeUserIdList);
            this.profileUpdateTimeUserIdList = profileUpdateTimeUserIdList;
        }

        #endregion "Constructor, Destructor"

        #region "Protected Method"

        protected override bool OnResult(GetProfileUpdateTimeResponseEntry responseEntry)
        {

            #region

            // An empty or missing list changes nothing in the store; the requested ids are only
            // written to the debug log.
            if (responseEntry == null || responseEntry.profileUpdateTimeList == null ||
                responseEntry.profileUpdateTimeList.Count() == 0)
            {
                StringBuilder updateRequestUserIdStr = new StringBuilder();

                foreach (long userId in this.profileUpdateTimeUserIdList)
                {
                    // Each id is prefixed with a separator, so ids 5 and 7 give ", 5, 7".
                    updateRequestUserIdStr.AppendFormat(", {0}", userId);
                }

                AppLog.Debug("Update Request userid : {0}", updateRequestUserIdStr.ToString());
            }
            else
            {
                List<long> userIdInfo = new List<long>();
                foreach (var responseItem in responseEntry.profileUpdateTimeList)
                {
                    Contact contact = GroupAndContactStore.FindContact(responseItem.userId);
                    // The contact is flagged as having received its update time whether or not a
                    // refetch follows.
                    contact._isGetProfileUpdateTime = true;
                    // && binds tighter than ||: a server time of 200 against a stored 150 triggers
                    // a refetch, a time of 0 never does, and an uninitialised bot always does.
                    if (responseItem.ProfileUpdateTime > 0 && responseItem.ProfileUpdateTime > contact.ProfileUpdateTime || 
                        contact.IsBot && !contact.IsBotCommandInit)
                    {
                        userIdInfo.Add(responseItem.userId);
                    }
                }
                if (userIdInfo.Count > 0)
                {
                    // All stale users go into one batched profile request, which runs through
                    // ExecuteWithRetry before this method returns.
                    var updater = new ProfileResponseHandler(userIdInfo);
                    bool result = updater.ExecuteWithRetry();
                }
            }

            return true;

            #endregion
        }

        #endregion
    }

    #endregion "-RESPONSE ProfileUpdateTimeHandler"

    #region "-RESPONSE SearchByCategoryHandler (create contact)"

    /// <summary>
    /// Searches a category for a keyword, adds the found users to the contact store and collects
    /// them in searchResult.
    /// </summary>
    internal class SearchByCategoryHandler : ApiRequestBase<NamedValueRequest, SearchByCategoryResponseEntry>
    {
		#region FIELD

		/// <summary>
		/// Read by the caller after the request runs; it keeps its initial values when the response
		/// has no results.
		/// </summary>
		internal ContactSearchResult searchResult;
		#endregion

		#region CONSTRUCTORS

		internal SearchByCategoryHandler(string keyword, int page, int pageCount)
		{
			Mode = RequestKind.SearchByCategory;

			// Pages are 1-based: page 3 with 20 per page gives offset 40, and page 1 gives offset
			// 0.
			int offset = (page - 1) * pageCount;
			Request = new NamedValueRequest(keyword, offset, pageCount, StringResources.ReadPrefixedString(30976), 0, "");

			searchResult = new ContactSearchResult(keyword, page, pageCount);
		}

		#endregion

		#region PROTECTED METHOD

		protected override bool OnResult(SearchByCategoryResponseEntry responseEntry)
		{
			// A zero result count also returns early, so HasMore and TotalResultCount are left as
			// constructed.
			if (responseEntry == null || responseEntry.SearchResultList == null || responseEntry.searchResultCount == 0)
				return true;

			// The users are created in the store from the whole response before the loop, so each
			// GetContact lookup runs after they are present.
			GroupAndContactStore.CreateContact(responseEntry);

			searchResult.HasMore = responseEntry.HasMore;
			searchResult.TotalResultCount = responseEntry.searchResultCount;

			// Contacts are added in the order the response lists them.
			foreach (var entry in responseEntry.SearchResultList)
			{
				var userId = entry.userId;
				Contact contact = GroupAndContactStore.GetContact(userId, "", true);
				searchResult.Contacts.Add(contact);
			}
			return true;
		}

		#endregion
    }

	#endregion

	#region "-RESPONSE SearchContactHandler (create contact)"

	/// <summary>
	/// Same flow as the category search, but with a FlaggedRequest and no total count.
	/// </summary>
	internal class SearchContactHandler : ApiRequestBase<FlaggedRequest, SearchContactResponseEntry>
    {
        #region FIELD

        //  holder for sub entity response of search
        internal ContactSearchResult searchResult;

        #endregion

        #region CONSTRUCTOR, DESTRUCTOR

        internal SearchContactHandler(string keyword, int page, int pageCount)
        {
            Mode = RequestKind.SearchContact;

            // Same 1-based page to offset conversion: page 2 with 10 per page gives offset 10.
            int offset = (page - 1) * pageCount;
            this.Request = new FlaggedRequest(keyword, offset, pageCount, "");

            searchResult = new ContactSearchResult(keyword, page, pageCount);
        }

        #endregion //  CONSTRUCTOR, DESTRUCTOR

        #region PROTECTED METHOD

        protected override bool OnResult(SearchContactResponseEntry responseEntry)
        {
            if (responseEntry == null || responseEntry.UserSearchResults == null || responseEntry.UserSearchResults.Users == null ||
                responseEntry.UserSearchResults.Users.Count() == 0)
                return true;

            GroupAndContactStore.CreateContact(responseEntry);

            // Only HasMore is copied; TotalResultCount is never set by this handler.
            searchResult.HasMore = responseEntry.UserSearchResults.HasMore;

            foreach (var entry in responseEntry.UserSearchResults.Users)
            {
                var userId = entry.userId;
                Contact contact = GroupAndContactStore.GetContact(userId, "", true);
                searchResult.Contacts.Add(contact);
            }
            return true;
        }

        #endregion //  PROTECTED METHOD

    }

	#endregion "-RESPONSE SearchContactHandler (create contact)"

    #region "-RESPONSE ModifyGroupOrderHandler"

    /// <summary>
    /// Sends the reordered group list and applies the server's answer to the group store.
    /// </summary>
    internal class ModifyGroupOrderHandler : ApiRequestBase<GroupListRequest, ModifyGroupOrderResponseEntry>
    {
        #region "Constructor"

        internal ModifyGroupOrderHandler(List<IGroup> groupListForReOrder)
        {
            this.Mode = RequestKind.ModifyGroupOrder;
            this.Request = new GroupListRequest(groupListForReOrder);
        }

        #endregion //"Constructor"

        #region "Protected Method"

        protected override bool OnResult(ModifyGroupOrderResponseEntry responseEntry)
        {
            if (responseEntry == null)
                return true;


            // The store update runs as a separate task, so OnResult returns true before the new
            // order is applied.
            SquareApiManager.SafeTaskStart(() =>
            {
                GroupAndContactStore.ModifyGroupOrder(responseEntry);
            }, TaskCreationOptions.None);

            return true;
        }
        #endregion //"Protected Method"
    }


    #endregion //"-RESPONSE ModifyGroupOrderHandler"

    #region "-RESPONSE JsonResponseHandler"

    /// <summary>
    /// Sends one value and parses the reply after wrapping its body.
    /// </summary>
    internal class JsonResponseHandler : ApiRequestBase<SingleValueRequest, JsonResponseEntry>
    {
        #region "Constructor"

        internal JsonResponseHandler(string value)
        {
            this.Mode = RequestKind.JsonResponse;
            this.Request = new SingleValueRequest(value);
        }

        #endregion //"Constructor"

        #region "Protected Method"

        /// <summary>
        /// Replaces the default parsing: the whole body is read as text and wrapped in two resource
        /// strings, and only the combined text is deserialized.
        /// </summary>
        protected override JsonResponseEntry DeserializeResponse(HttpWebResponse response)
        {
            JsonResponseEntry responseEntry = null;
            using (Stream stream = response.GetResponseStream())
            {
                string body = string.Empty;
                using (StreamReader reader = new StreamReader(stream))
                {
                    body = reader.ReadToEnd();
                }
                // The resource strings go before and after the body, so the body is never parsed
                // on its own.
                responseEntry = JsonConvert.DeserializeObject<JsonResponseEntry>(StringResources.ReadPrefixedString(31182) + body + StringResources.ReadPrefixedString(31205));
            }
            return responseEntry;
        }

        /// <summary>
        /// Adds nothing to the base handling.
        /// </summary>
        protected override bool OnResult(JsonResponseEntry responseEntry)
        {
            return base.OnResult(responseEntry);
        }

        #endregion //"Protected Method"
    }

    #endregion //"-RESPONSE JsonResponseHandler"
}
