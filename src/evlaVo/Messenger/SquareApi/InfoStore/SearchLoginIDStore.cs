/*
 * Keeps static, shared state for login-ID searches: the latest response, paging state per query
 * text, and an email-to-user-ID map. Save stores a response, advances paging for a keyword that
 * already has state, indexes each returned profile's email and passes the response to
 * GroupAndContactStore.CreateContact. GetUserID and GetUserEmail answer only from that map, so
 * they find only users from an earlier saved result.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility.Log;


namespace evlaVo.Messenger.SquareApi.InfoStore
{
	public class SearchLoginIDStore : BaseHttpInfoStore<SearchLoginIDResponseEntry>
	{
		/// <summary>
		/// Paging state for one query: OffSet counts the users received so far, and HasMore holds
		/// the flag from the last result.
		/// </summary>
		internal class SearchResultMetaInfo
		{
			internal int OffSet = 0;
			internal bool HasMore = true;
		}

		static SearchLoginIDResponseEntry _searchResult;
		static ConcurrentDictionary<string, SearchResultMetaInfo> _searchResultMetaInfoStorage = new ConcurrentDictionary<string, SearchResultMetaInfo>();

		/// <summary>
		/// Get-or-create: later calls return the same instance, so callers and Save share and
		/// change it.
		/// </summary>
		internal static SearchResultMetaInfo GetSearchResultMetaInfo(string query)
		{
			SearchResultMetaInfo searchResultMetaInfo = null;

			if (!_searchResultMetaInfoStorage.TryGetValue(query, out searchResultMetaInfo))
			{
				searchResultMetaInfo = new SearchResultMetaInfo();
				_searchResultMetaInfoStorage[query] = searchResultMetaInfo;
			}

			return searchResultMetaInfo;
		}

		/// <summary>
		/// Resets an existing query's paging to offset 0 and HasMore true in place; an unknown
		/// query stays absent.
		/// </summary>
		internal static void ClearSearchResultMetaInfo(string query)
		{
			SearchResultMetaInfo searchResultMetaInfo = null;

			if (_searchResultMetaInfoStorage.TryGetValue(query, out searchResultMetaInfo))
			{
				searchResultMetaInfo.OffSet = 0;
				searchResultMetaInfo.HasMore = true;
			}
		}

		static object _userIdStorageLock = new Object();
		static ConcurrentDictionary<string, long> _userIdStorage = new ConcurrentDictionary<string, long>();

		internal static void Clear()
		{
			_searchResult = null;
		}

		/// <summary>
		/// Returns 0 for null, blank or unmatched input. An exact key hit returns its ID. Otherwise
		/// the part before '@' is compared with that part of every stored key, so the same user
		/// part under a different domain still returns the stored ID.
		/// </summary>
		internal static long GetUserID(string email)
		{
			if (String.IsNullOrEmpty(email))
			{
				AppLog.Info("query string is empty when requesting keywords search, query is null");
				return 0;
			}

			email = email.Trim();

			if (String.IsNullOrEmpty(email))
			{
				AppLog.Info("query string is empty when requesting keywords search, query is empty");
				return 0;
			}

			long userID = 0;
			if (!_userIdStorage.TryGetValue(email, out userID))
			{
				string emailName = string.Empty;
				try
				{
					// If MailAddress rejects the text, the fallback takes everything before the
					// first '@', or the whole string when there is none.
					emailName = new System.Net.Mail.MailAddress(email).User;
				}
				catch (Exception ex)
				{
					AppLog.Debug("并不符合email格式 email :{0} ", email.Length > 3 ? email.Substring(0, 3) + "***" : email, ex.Message);
					string[] emailArray = email.Split('@');//使用@分割，得到第一个邮箱名称
					emailName = emailArray[0].Trim();
				}

				if (string.IsNullOrEmpty(emailName))
				{
					return 0;
				}

				lock (_userIdStorageLock)
				{
					foreach (string item in _userIdStorage.Keys)
					{
						string emailNameTemp = string.Empty;
						try
						{
							emailNameTemp = new System.Net.Mail.MailAddress(item).User;
						}
						catch
						{
							string[] emailArrayTemp = item.Split('@');//使用@分割，得到第一个邮箱名称
							emailNameTemp = emailArrayTemp[0].Trim();
						}

						if (!string.IsNullOrEmpty(emailNameTemp) && emailName == emailNameTemp)
						{
							return _userIdStorage[item];
						}
					}
				}
			}

			return userID;
		}

		internal static string GetUserEmail(long userID)
		{
			// Returns the first key whose ID matches, in dictionary enumeration order, or an empty
			// string when none matches.
			foreach (KeyValuePair<string, long> kv in _userIdStorage)
			{
				if (kv.Value == userID)
				{
					return kv.Key;
				}
			}

			return string.Empty;
		}

		internal static void Save(SearchLoginIDResponseEntry resultEntry, string keyword)
		{
			_searchResult = resultEntry;

			SearchResultMetaInfo searchResultMetaInfo = null;
			bool hasKeyWord = _searchResultMetaInfoStorage.TryGetValue(keyword, out searchResultMetaInfo);

			// A missing level of the result sets HasMore false for a known keyword and skips
			// indexing.
			if (resultEntry == null || resultEntry.UserSearchResults == null || resultEntry.UserSearchResults.Users == null)
			{
				if (searchResultMetaInfo != null)
				{
					searchResultMetaInfo.HasMore = false;
				}

				return;
			}

			if (searchResultMetaInfo != null)
			{
				// Example: OffSet 20 with 10 users returned becomes 30.
				searchResultMetaInfo.OffSet += resultEntry.UserSearchResults.Users.Count();
				searchResultMetaInfo.HasMore = resultEntry.UserSearchResults.HasMore;
			}

			foreach (GetProfileResponseEntry entry in resultEntry.UserSearchResults.Users)
			{
				_userIdStorage[entry.email] = entry.userId;
			}

			GroupAndContactStore.CreateContact(resultEntry);
		}

		internal override void Save(SearchLoginIDResponseEntry resultEntry)
		{
			_searchResult = resultEntry;

			if (resultEntry == null || resultEntry.UserSearchResults == null || resultEntry.UserSearchResults.Users == null)
			{
				return;
			}

			foreach (GetProfileResponseEntry entry in resultEntry.UserSearchResults.Users)
			{
				_userIdStorage[entry.email] = entry.userId;
			}

			GroupAndContactStore.CreateContact(resultEntry);
		}

		public static SearchLoginIDResponseEntry GetResult()
		{
			return _searchResult;
		}
	}
}
