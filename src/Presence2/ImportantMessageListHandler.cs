/*
 * Request handlers for the messenger's HTTP API. Each constructor sets Mode and a Request object
 * describing one call. The handlers then override OnResult, which receives the parsed response,
 * and HandleErrorBody, which receives the error text. Callers read the outcome from fields the
 * handlers fill: authResultCode and errorMessage for important messages, and searchResult for the
 * portal searches. Both configuration handlers write the encrypted last-update time to the profile
 * file at ConfigPath. Chat sync saves each returned message through ChatMessageStore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Presence2
{
	/// <summary>
	/// Fetches important messages for one chat room through the store-backed base. Its own logic is
	/// the error path, which sorts failures into an auth result code and a message the caller can
	/// show.
	/// </summary>
	internal class ImportantMessageListHandler : StoreBackedRequest<ImportantMessagesRequest, evlaVo.Messenger.SquareApi.GetImportantMessageListResponseEntry, evlaVo.Messenger.SquareApi.InfoStore.ImportantMessageStore>
	{
		/// <summary>
		/// Set only inside HandleErrorBody: for a web error, or for a non-web error whose text
		/// contains a known message. Otherwise it keeps its default value.
		/// </summary>
		internal evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode authResultCode;

		/// <summary>
		/// Holds the raw error body, with null turned into empty. When that body contains a known
		/// message, it is replaced by that shorter entry.
		/// </summary>
		internal string errorMessage = string.Empty;

		/// <summary>
		/// A chatRoomId of 0 is used when the caller gives none, and it is passed straight into the
		/// request.
		/// </summary>
		internal ImportantMessageListHandler(long chatRoomId = 0L)
		{
			Mode = RequestKind.ImportantMessages;
			Request = new ImportantMessagesRequest(chatRoomId);
		}

		/// <summary>
		/// Scanned in order against the error body as case-insensitive substrings. The first entry
		/// that appears wins, so earlier entries take priority over later ones.
		/// </summary>
		private static string[] knownErrorMessages = new string[]
		{
			StringResources.ReadPrefixedString(26611),
			StringResources.ReadPrefixedString(26632),
			StringResources.ReadPrefixedString(26653),
			StringResources.ReadPrefixedString(26674),
			StringResources.ReadPrefixedString(26695),
			StringResources.ReadPrefixedString(26716),
			StringResources.ReadPrefixedString(26737),
			StringResources.ReadPrefixedString(26758),
			StringResources.ReadPrefixedString(26779),
			StringResources.ReadPrefixedString(26800),
			StringResources.ReadPrefixedString(26821),
			StringResources.ReadPrefixedString(26842),
			StringResources.ReadPrefixedString(26842),
			StringResources.ReadPrefixedString(26863),
			StringResources.ReadPrefixedString(26863),
			StringResources.ReadPrefixedString(26884),
			StringResources.ReadPrefixedString(26905),
			StringResources.ReadPrefixedString(26926),
			StringResources.ReadPrefixedString(26947),
			StringResources.ReadPrefixedString(26968),
			StringResources.ReadPrefixedString(26989),
			StringResources.ReadPrefixedString(27010),
			StringResources.ReadPrefixedString(27031),
			StringResources.ReadPrefixedString(27052),
			StringResources.ReadPrefixedString(27073),
			StringResources.ReadPrefixedString(27094),
			StringResources.ReadPrefixedString(27115),
			StringResources.ReadPrefixedString(27136),
			StringResources.ReadPrefixedString(27136),
			StringResources.ReadPrefixedString(27159),
			StringResources.ReadPrefixedString(27180)
		};

		/// <summary>
		/// The base class gets the first chance to handle the error. If it does not, the text is
		/// classified as a web error by WebExceptionStatus, or matched against knownErrorMessages.
		/// Every path that reaches the end returns false. The handled flag tells the caller whether
		/// the error was recognised.
		/// </summary>
		protected override bool HandleErrorBody(string errorBody, out bool handled)
		{
			// Assigned before the base call, so errorMessage holds the body even when the base
			// handles it and this method returns early.
			errorMessage = errorBody ?? string.Empty;
			bool result = base.HandleErrorBody(errorBody, out handled);
			if (handled)
			{
				return result;
			}
			// The web-error branch always counts as handled. The other branch resets this flag and
			// sets it again only on a match.
			handled = true;
			result = false;
			if (NetworkErrorClassifier.IsWebError(errorMessage))
			{
				// Failures to reach the server, including a DNS or proxy lookup failure, all map
				// to a single connect-failure code.
				bool connectFailed = NetworkErrorClassifier.HasStatus(errorMessage, new System.Net.WebExceptionStatus[]
				{
					System.Net.WebExceptionStatus.ConnectFailure,
					System.Net.WebExceptionStatus.SendFailure,
					System.Net.WebExceptionStatus.NameResolutionFailure,
					System.Net.WebExceptionStatus.ProxyNameResolutionFailure
				});
				if (connectFailed)
				{
					authResultCode = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.FAULT_MSG_CONNECTFAILURE;
				}
				else
				{
					// TLS trust and secure-channel failures map to the certificate code. Any other
					// web status falls through to unknown.
					bool certifyFailed = NetworkErrorClassifier.HasStatus(errorMessage, new System.Net.WebExceptionStatus[]
					{
						System.Net.WebExceptionStatus.TrustFailure,
						System.Net.WebExceptionStatus.SecureChannelFailure
					});
					if (certifyFailed)
					{
						authResultCode = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.FAULT_MSG_CERTIFYFAILURE;
					}
					else
					{
						authResultCode = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.FAULT_MSG_UNKNOWN;
					}
				}
			}
			else
			{
				// For a non-web error, the error stays unhandled unless a known message is found
				// inside the body.
				handled = false;
				foreach (string knownMessage in knownErrorMessages)
				{
					// Example: if the body is a long server message that contains the third entry,
					// errorMessage becomes that entry alone and the code is FAULT_MSG_UNKNOWN.
					if (System.StringExtension.Contains(errorMessage, knownMessage, System.StringComparison.InvariantCultureIgnoreCase))
					{
						handled = true;
						authResultCode = evlaVo.Messenger.SquareApi.Enumeration.AuthResultCode.FAULT_MSG_UNKNOWN;
						errorMessage = knownMessage;
						break;
					}
				}
			}
			return result;
		}
	}

	/// <summary>
	/// Posts a batch built from a list of string dictionaries. Any response is accepted as success,
	/// including null.
	/// </summary>
	internal class DictionaryListResponseHandler : ApiRequestBase<BatchRequest2, evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry>
	{
		private System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> items;

		internal DictionaryListResponseHandler(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> items)
		{
			Mode = RequestKind.BatchPost;
			Request = new BatchRequest2(items);
			this.items = items;
		}

		protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.BaseJsonEntry response)
		{
			return true;
		}
	}

	/// <summary>
	/// Asks for the read/send status of one chat room's messages. Each returned message is saved
	/// locally as sent or as failed.
	/// </summary>
	internal class ChatMessageSyncHandler : ApiRequestBase<ReadStatusRequest, ChatMessageSyncEntry>
	{
		private long chatRoomId;

		internal ChatMessageSyncHandler(long chatRoomId)
		{
			this.chatRoomId = chatRoomId;
			Mode = RequestKind.ReadStatus;
			Request = new ReadStatusRequest(chatRoomId);
		}

		/// <summary>
		/// A null response is logged and still counts as success, so nothing is saved.
		/// </summary>
		protected override bool OnResult(ChatMessageSyncEntry response)
		{
			if (response == null)
			{
				evlaVo.Messenger.Utility.Log.AppLog.Debug(StringResources.ReadPrefixedString(27201));
				return true;
			}
			System.Text.StringBuilder sentIds = new System.Text.StringBuilder();
			System.Text.StringBuilder failedIds = new System.Text.StringBuilder();
			// Sorting by reserved time saves messages in their scheduled order. All sent messages
			// are saved before any failed ones.
			foreach (ChatMessageSyncEntry.InternalMessage message in response.Messages.OrderBy(x => x.ReservedTimeUtms))
			{
				SaveMessage(message, true);
				// Each id is appended with the same format string, building the id list for the
				// single summary log line below.
				sentIds.AppendFormat(StringResources.ReadPrefixedString(27328), message.MsgId);
			}
			foreach (ChatMessageSyncEntry.InternalMessage message in response.FailedMessages.OrderBy(x => x.ReservedTimeUtms))
			{
				SaveMessage(message, false);
				failedIds.AppendFormat(StringResources.ReadPrefixedString(27328), message.MsgId);
			}
			evlaVo.Messenger.Utility.Log.AppLog.Info(StringResources.ReadPrefixedString(27337), new object[]
			{
				sentIds.ToString(),
				failedIds.ToString()
			});
			return true;
		}

		/// <summary>
		/// Builds an InboxEntry for the room from the message fields and hands it to
		/// ChatMessageStore with the success flag.
		/// </summary>
		private void SaveMessage(ChatMessageSyncEntry.InternalMessage message, bool succeeded)
		{
			evlaVo.Messenger.Utility.Log.AppLog.Debug(StringResources.ReadPrefixedString(27438), new object[]
			{
				chatRoomId,
				message.MsgId,
				message.MessageType,
				message.MsgBody
			});
			evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InboxEntry entry = null;
			if (succeeded)
			{
				// Only a sent message carries its reserved time into the stored entry.
				entry = evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InboxEntry.CreateBuilder().SetChatroomId(chatRoomId).SetMsgId(message.MsgId).SetMsgType(message.MessageType).SetChatMsg(message.MsgBody).SetSender(message.SenderId).SetSentTime(message.RegisterTimeUtms).SetReservedTime(message.ReservedTimeUtms).Build();
			}
			else
			{
				// A failed message is stored without a reserved time. Every other field matches
				// the sent case.
				entry = evlaVo.Messenger.SquareApi.TcpMessage.Gpb.InboxEntry.CreateBuilder().SetChatroomId(chatRoomId).SetMsgId(message.MsgId).SetMsgType(message.MessageType).SetChatMsg(message.MsgBody).SetSender(message.SenderId).SetSentTime(message.RegisterTimeUtms).Build();
			}
			evlaVo.Messenger.SquareApi.InfoStore.ChatMessageStore.SaveSentMessage(chatRoomId, entry, succeeded, null);
		}
	}

	/// <summary>
	/// Runs a paged portal search for contact-group details. It fills searchResult, which the
	/// caller reads afterwards.
	/// </summary>
	internal class PortalContactGroupDetailSearchHandler : ApiRequestBase<PagedRequest, evlaVo.Messenger.SquareApi.PortalContactGroupDetailSearchResponseEntity>
	{
		internal evlaVo.Messenger.SquareApi.PortalContactGroupDetailSearchResult searchResult;

		internal PortalContactGroupDetailSearchHandler(string keyword, int pageNumber, int pageSize)
		{
			Mode = RequestKind.PortalGet;
			// The request uses the trimmed keyword, while searchResult keeps the keyword as given.
			// Because Trim is called on it, keyword must not be null.
			Request = new PagedRequest(keyword.Trim(), pageNumber, pageSize);
			searchResult = new evlaVo.Messenger.SquareApi.PortalContactGroupDetailSearchResult(keyword, pageNumber, pageSize);
		}

		protected override bool OnResult(evlaVo.Messenger.SquareApi.PortalContactGroupDetailSearchResponseEntity response)
		{
			// A null or empty result list leaves searchResult with only its constructor values and
			// still reports success.
			if (response == null || response.PortalSearchResultList == null || System.Linq.Enumerable.Count<evlaVo.Messenger.SquareApi.PortalGroupDetailSearchResult>(response.PortalSearchResultList) == 0)
			{
				return true;
			}
			searchResult.TotalResultCount = response.TotalResultCount;
			// The results are copied into a List, so searchResult holds its own list rather than
			// the response's sequence.
			searchResult.SearchResultList = System.Linq.Enumerable.ToList<evlaVo.Messenger.SquareApi.PortalGroupDetailSearchResult>(response.PortalSearchResultList);
			return true;
		}
	}

	/// <summary>
	/// Paged portal search for contact-group lists, sent with PortalGet mode and a PagedGetRequest.
	/// </summary>
	internal class PortalContactGroupListSearchHandler : ApiRequestBase<PagedGetRequest, evlaVo.Messenger.SquareApi.PortalContactGroupListSearchResponseEntry>
	{
		internal evlaVo.Messenger.SquareApi.PortalContactGroupListSearchResult searchResult;

		internal PortalContactGroupListSearchHandler(string keyword, int pageNumber, int pageSize)
		{
			Mode = RequestKind.PortalGet;
			Request = new PagedGetRequest(keyword.Trim(), pageNumber, pageSize);
			searchResult = new evlaVo.Messenger.SquareApi.PortalContactGroupListSearchResult(keyword, pageNumber, pageSize);
		}

		protected override bool OnResult(evlaVo.Messenger.SquareApi.PortalContactGroupListSearchResponseEntry response)
		{
			// An empty or null result still returns true, leaving the total count and list unset.
			if (response == null || response.PortalSearchResultList == null || System.Linq.Enumerable.Count<evlaVo.Messenger.SquareApi.PortalGroupListSearchResult>(response.PortalSearchResultList) == 0)
			{
				return true;
			}
			searchResult.TotalResultCount = response.TotalResultCount;
			searchResult.SearchResultList = System.Linq.Enumerable.ToList<evlaVo.Messenger.SquareApi.PortalGroupListSearchResult>(response.PortalSearchResultList);
			return true;
		}
	}

	/// <summary>
	/// Same list search and result type as the handler above, but sent with PortalSearch mode and a
	/// PagedSearchRequest.
	/// </summary>
	internal class PortalContactGroupListSearchHandlerAlt : ApiRequestBase<PagedSearchRequest, evlaVo.Messenger.SquareApi.PortalContactGroupListSearchResponseEntry>
	{
		internal evlaVo.Messenger.SquareApi.PortalContactGroupListSearchResult searchResult;

		internal PortalContactGroupListSearchHandlerAlt(string keyword, int pageNumber, int pageSize)
		{
			Mode = RequestKind.PortalSearch;
			Request = new PagedSearchRequest(keyword.Trim(), pageNumber, pageSize);
			searchResult = new evlaVo.Messenger.SquareApi.PortalContactGroupListSearchResult(keyword, pageNumber, pageSize);
		}

		protected override bool OnResult(evlaVo.Messenger.SquareApi.PortalContactGroupListSearchResponseEntry response)
		{
			// Returns true with searchResult untouched when nothing came back.
			if (response == null || response.PortalSearchResultList == null || System.Linq.Enumerable.Count<evlaVo.Messenger.SquareApi.PortalGroupListSearchResult>(response.PortalSearchResultList) == 0)
			{
				return true;
			}
			searchResult.TotalResultCount = response.TotalResultCount;
			searchResult.SearchResultList = System.Linq.Enumerable.ToList<evlaVo.Messenger.SquareApi.PortalGroupListSearchResult>(response.PortalSearchResultList);
			return true;
		}
	}

	/// <summary>
	/// Posts a request body to fetch configuration settings. The update time it receives is
	/// recorded whatever the response's context holds.
	/// </summary>
	internal class ConfigurationSettingFetchHandler : ApiRequestBase<SinglePostRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.LAGetConfigurationSettingResponseEntry>
	{
		internal ConfigurationSettingFetchHandler(string body)
		{
			Mode = RequestKind.ConfigurationPost;
			Request = new SinglePostRequest(body);
		}

		protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.LAGetConfigurationSettingResponseEntry response)
		{
			// Stores the update time encrypted in the config file before the base handler runs, so
			// it is saved even if later handling fails; a null response skips the store.
			if (response != null)
			{
				// LastUpdateTime is turned into text and encrypted with the EvlaVo key before
				// being written.
				string encryptedTime = EntryCrypto.Encrypt(response.LastUpdateTime.ToString(), evlaVo.Messenger.Utility.Encryption.Key.EvlaVo);
				evlaVo.Messenger.SquareApi.Util.KernalUtil.WritePrivateProfileString(StringResources.ReadPrefixedString(689), StringResources.ReadPrefixedString(27644), encryptedTime, SqliteDatabase.SqliteRunner.ConfigPath);
			}
			return base.OnResult(response);
		}

		/// <summary>
		/// Any error the base class does not handle is marked handled and reported as a failure
		/// (false), so it goes no further.
		/// </summary>
		protected override bool HandleErrorBody(string errorBody, out bool handled)
		{
			bool result = base.HandleErrorBody(errorBody, out handled);
			if (handled)
			{
				return result;
			}
			result = false;
			handled = true;
			return result;
		}
	}

	/// <summary>
	/// Fetches configuration settings for a given version through the store-backed base.
	/// </summary>
	internal class ConfigurationSettingStoreHandler : StoreBackedRequest<IdGetRequest, evlaVo.Messenger.SquareApi.HttpResponseEntry.LAGetConfigurationSettingResponseEntry, evlaVo.Messenger.SquareApi.InfoStore.SyncSettingStore>
	{
		internal ConfigurationSettingStoreHandler(long version)
		{
			Mode = RequestKind.ConfigurationGet;
			Request = new IdGetRequest(version);
		}

		protected override bool OnResult(evlaVo.Messenger.SquareApi.HttpResponseEntry.LAGetConfigurationSettingResponseEntry response)
		{
			if (response != null)
			{
				// Only a non-empty Context writes the update time and notifies SquareApiManager.
				// Without a Context, the stored time is left unchanged.
				if (!string.IsNullOrEmpty(response.Context))
				{
					string encryptedTime = EntryCrypto.Encrypt(response.LastUpdateTime.ToString(), evlaVo.Messenger.Utility.Encryption.Key.EvlaVo);
					evlaVo.Messenger.SquareApi.Util.KernalUtil.WritePrivateProfileString(StringResources.ReadPrefixedString(689), StringResources.ReadPrefixedString(27644), encryptedTime, SqliteDatabase.SqliteRunner.ConfigPath);
					// Passes the whole response to the singleton manager after the update time is
					// saved.
					evlaVo.Messenger.Utility.Helper.Pattern.SingletonLazy<evlaVo.Messenger.SquareApi.SquareApiManager>.Instance.OnGetConfigurationSetting(response);
				}
			}
			return base.OnResult(response);
		}

		/// <summary>
		/// As in the fetch handler, anything the base does not handle becomes a handled failure
		/// that returns false.
		/// </summary>
		protected override bool HandleErrorBody(string errorBody, out bool handled)
		{
			bool result = base.HandleErrorBody(errorBody, out handled);
			if (handled)
			{
				return result;
			}
			result = false;
			handled = true;
			return result;
		}
	}
}
