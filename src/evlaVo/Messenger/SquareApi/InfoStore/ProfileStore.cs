/*
 * Keeps a process-wide cache of profiles keyed by user ID, filled one at a time or from a
 * multiple-profile response. Every save also passes the profile to
 * GroupAndContactStore.CreateContact.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Web;
using evlaVo.Messenger.Utility.Log;



namespace evlaVo.Messenger.SquareApi.InfoStore
{
    public class ProfileStore : BaseHttpInfoStore<GetProfileResponseEntry>
    {
        public ProfileStore()
        {
        }

        #region Profile Info Storage

        /// <summary>
        /// The map is static and concurrent, so all ProfileStore instances share it, and a later
        /// save for the same userId replaces the earlier entry.
        /// </summary>
        public static IDictionary<long, GetProfileResponseEntry> _profileStorage = new ConcurrentDictionary<long, GetProfileResponseEntry>();
        #endregion
        internal static void Clear()
        {
            _profileStorage.Clear();
        }

        internal override void Save(GetProfileResponseEntry resultEntry)
        {
            if (resultEntry == null)
            {
                return;
            }

            // The image URL is decoded in place on the given entry before caching, so any caller
            // holding that object also sees the decoded value.
            resultEntry.ProfileImageUrl = HttpUtility.UrlDecode(resultEntry.ProfileImageUrl);
            _profileStorage[resultEntry.userId] = resultEntry;
            GroupAndContactStore.CreateContact(resultEntry);

            AppLog.Debug("[K_Team]ProfileStore.Save :Name:{0} userID:{1} email:{2}", resultEntry.localName, resultEntry.userId, resultEntry.email);
        }

        internal static GetProfileResponseEntry GetProfile(long userID)
        {
            // Returns null when the user ID has never been saved or has been removed by Clear.
            GetProfileResponseEntry result = null;
            _profileStorage.TryGetValue(userID, out result);
            return result;
        }

        internal static void Save(GetMultipleProfileResponseEntry resultEntry)
        {
            // A null response or a null list is ignored. Otherwise each profile goes through the
            // instance Save, which skips null items.
            if (resultEntry == null || resultEntry.profileList == null)
            {
                return;
            }

            ProfileStore profileStore = new ProfileStore();

            foreach (var item in resultEntry.profileList)
            {
                profileStore.Save(item);
            }
        }
    }
}
