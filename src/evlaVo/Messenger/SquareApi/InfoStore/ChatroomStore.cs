/*
 * Keeps the app's chat sessions in a static, persisted dictionary keyed by chatroom ID, and
 * reconciles it with the chatroom list the server sends page by page. Save collects each page into
 * ChatRoomInfos and records the next-page cursor. On the final page it takes the session lock,
 * merges rooms where the user is in session into existing sessions or creates new ones, and marks
 * the rest NotInSession. AddChatroom and RemoveChatroom take the same lock and post join or leave
 * messages through SquareApiManager. The clear methods reset the paging state and the sessions
 * before a fresh load.
 */
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.Model;
using evlaVo.Messenger.SquareApi.Persistance;
using evlaVo.Messenger.SquareApi.Persistance.ChangedInterface;
using evlaVo.Messenger.SquareApi.Persistance.Serializer;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
namespace evlaVo.Messenger.SquareApi.InfoStore
{
	public class ChatroomStore : BaseHttpInfoStore<GetChatInfoListResponseEntry>
	{
		/// <summary>
		/// Server entries gathered across pages of the current load; null before the first page and
		/// again after a reconciliation or reset.
		/// </summary>
		public static IEnumerable<ChatRoomInfoEntry> ChatRoomInfos = null;
		public static string LastUpdateTime = string.Empty;
		/// <summary>
		/// Guarded by _sessionStorageLock for add, remove and reconciliation; the lookup methods
		/// read it without the lock.
		/// </summary>
		private static readonly PersistanceConcurrentDictionary<long, Session> _sessionStorage = new PersistanceConcurrentDictionary<long, Session>();
		private static readonly object _sessionStorageLock = new object();
		/// <summary>
		/// ID of the shared session that receives broadcasts sent by other users when no session
		/// matches the target chatroom.
		/// </summary>
		internal const long RECEIVING_BROADCAST_CHATROOM_ID = 100L;
		private static bool _hasReceivingBroadcasChatroom = false;
		private static string _nextStartIdx = string.Empty;
		/// <summary>
		/// Cursor for the next page; empty when no page is pending.
		/// </summary>
		internal static string NextStartIdx
		{
			get
			{
				return _nextStartIdx;
			}
		}
		internal static bool HasMoreChatroomInfo
		{
			get
			{
				return !string.IsNullOrEmpty(_nextStartIdx);
			}
		}
		/// <summary>
		/// The setter raises TableStaticPropertyChanged so the value can be persisted; the clear
		/// methods write the field directly and raise no event.
		/// </summary>
		[Persistance.PersistanceProperty("HasReceivingBroadcastChatroom", typeof(BooleanPersistanceSerializer))]
		internal static bool HasReceivingBroadcastChatroom
		{
			get
			{
				return ChatroomStore._hasReceivingBroadcasChatroom;
			}
			set
			{
				ChatroomStore._hasReceivingBroadcasChatroom = value;
				TableStaticPropertyChangedEventArgs tableStaticPropertyChangedEventArgs = new TableStaticPropertyChangedEventArgs
				{
					TableName = Presence2.StringResources.GetString2(60804),
					PropertyInfo = typeof(ChatroomStore).GetProperty("HasReceivingBroadcastChatroom", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				};
				// The event is raised only if reflection found the property, so renaming the
				// property silently stops the notification.
				if (tableStaticPropertyChangedEventArgs.PropertyInfo != null)
				{
					ChatroomStore.OnTableStaticPropertyChanged(tableStaticPropertyChangedEventArgs);
				}
			}
		}
		public static event EventHandler<TableStaticPropertyChangedEventArgs> TableStaticPropertyChanged;
		public static void OnTableStaticPropertyChanged(TableStaticPropertyChangedEventArgs e)
		{
			EventHandler<TableStaticPropertyChangedEventArgs> handler = ChatroomStore.TableStaticPropertyChanged;
			if (handler != null)
			{
				// The sender is null because the event is static.
				handler(null, e);
			}
		}
		/// <summary>
		/// Returns false and keeps the stored session when the ID is already present, so the first
		/// session added for an ID wins.
		/// </summary>
		internal static bool AddChatroom(Session session)
		{
			AppLog.Debug("AddChatroom");
			bool isLockTaken = false;
			Session session2 = null;
			try
			{
				Monitor.Enter(ChatroomStore._sessionStorageLock, ref isLockTaken);
				if (ChatroomStore._sessionStorage.TryGetValue(session.ChatroomID, out session2))
				{
					AppLog.Debug("AddChatroom already exist");
					bool result = false;
					return result;
				}
				ChatroomStore._sessionStorage[session.ChatroomID] = session;
			}
			finally
			{
				if (isLockTaken)
				{
					Monitor.Exit(ChatroomStore._sessionStorageLock);
				}
			}
			AppLog.Debug("session save done: {0}");

			// The join message is posted after the lock is released.
			if (session2 == null)
			{
				SingletonLazy<SquareApiManager>.Instance.JoinedAndInsertChatroomMessage(session);
			}
			return true;
		}
		/// <summary>
		/// Each reset method logs any exception without rethrowing it, so a throw partway through
		/// leaves the later fields unreset.
		/// </summary>
		internal static void Clear()
		{
			try
			{
				ChatroomStore.LastUpdateTime = string.Empty;
				ChatroomStore.ChatRoomInfos = null;
				ChatroomStore._hasReceivingBroadcasChatroom = false;
				ChatroomStore._sessionStorage.Clear();
				ChatroomStore._nextStartIdx = string.Empty;
			}
			catch (Exception ex)
			{
				AppLog.Error(ex.ToString());
			}
		}
		internal static void ClearAll()
		{
			try
			{
				ChatroomStore.LastUpdateTime = string.Empty;
				ChatroomStore.ChatRoomInfos = null;
				ChatroomStore._hasReceivingBroadcasChatroom = false;
				ChatroomStore._sessionStorage.ClearAll();
				Presence2.SessionPersistence.ClearAllSessions();
				ChatroomStore._nextStartIdx = string.Empty;
			}
			catch (Exception ex)
			{
				AppLog.Error(ex.ToString());
			}
		}
		internal static void ClearAllForManualMode()
		{
			try
			{
				ChatroomStore.LastUpdateTime = string.Empty;
				ChatroomStore.ChatRoomInfos = null;
				ChatroomStore._hasReceivingBroadcasChatroom = false;
				ChatroomStore._sessionStorage.ClearAll();
				ChatroomStore._nextStartIdx = string.Empty;
				Presence2.SessionPersistence.ClearSessionTable();
			}
			catch (Exception ex)
			{
				AppLog.Error(ex.ToString());
			}
		}
		/// <summary>
		/// Returns null when the ID is unknown.
		/// </summary>
		internal static Session FindSession(long chatroomID)
		{
			Session result = null;
			bool found = ChatroomStore._sessionStorage.TryGetValue(chatroomID, out result);
			return result;
		}
		/// <summary>
		/// Example: a BROADCAST message from another user to chatroom 555 with no local session
		/// resolves to session 100 if it exists. Messages the user sent are never redirected.
		/// </summary>
		internal static Session FindSession(long chatroomID, ChatType chatType, long sender)
		{
			Session session = null;
			if (!ChatroomStore._sessionStorage.TryGetValue(chatroomID, out session) && (chatType == ChatType.BROADCAST_SINGLE || chatType == ChatType.BROADCAST) && sender != RegistrationInfoStore.SelfUserID)
			{
				ChatroomStore._sessionStorage.TryGetValue(RECEIVING_BROADCAST_CHATROOM_ID, out session);
			}
			return session;
		}
		/// <summary>
		/// Copies the values into a new list and retries the copy for as long as it throws.
		/// </summary>
		internal static List<Session> GetAllSession()
		{
			List<Session> result = null;
			bool flag;
			do
			{
				flag = false;
				try
				{
					result = ChatroomStore._sessionStorage.Values.ToList<Session>();
				}
				catch
				{
					flag = true;
				}
			}
			while (flag);
			return result;
		}
		/// <summary>
		/// Returns the first MONOLOGUE session in dictionary order, or null if there is none.
		/// </summary>
		internal static Session GetMonoSession()
		{
			Session result = null;
			result = ChatroomStore._sessionStorage.Values.Where(new Func<Session, bool>(ChatroomStore.GetMonoSession)).FirstOrDefault<Session>();
			return result;
		}
		/// <summary>
		/// Returns a new list, which is empty when no session has the ID.
		/// </summary>
		internal static IEnumerable<long> GetChatroomMemberIDs(long chatroom)
		{
			Session session;
			if (ChatroomStore._sessionStorage.TryGetValue(chatroom, out session))
			{
				return session.Participants.Select(
							(IParticipant m) => 
							{
							   Contact contact = m.Contact as Contact;
							   return contact._userID;
							}
						).ToList<long>();
			}
			return new List<long>();
		}
		/// <summary>
		/// Falls back to SINGLE and logs when the ID has no session.
		/// </summary>
		internal static ChatType GetChatroomType(long chatroomId)
		{
			ChatType result = ChatType.SINGLE;
			Session session;
			if (ChatroomStore._sessionStorage.TryGetValue(chatroomId, out session))
			{
				return result = session.ChatroomType;
			}
			AppLog.Debug("Not found Session in in-memory chatroom info. chatroomId: {0}", new object[]
			{
				chatroomId
			});
			return result;
		}
		/// <summary>
		/// The leave message is posted only when this call actually removed the session. The
		/// database messages are deleted afterwards, outside the lock, even when no session
		/// existed.
		/// </summary>
		internal static void RemoveChatroom(long chatroomId)
		{
			Session session = null;
			AppLog.Debug("RemoveChatroom");
			bool isLockTaken = false;
			try
			{
				Monitor.Enter(ChatroomStore._sessionStorageLock, ref isLockTaken);
				if (ChatroomStore._sessionStorage.TryGetValue(chatroomId, out session))
				{
					bool flag = ChatroomStore._sessionStorage.Remove(chatroomId);
					if (flag)
					{
						SingletonLazy<SquareApiManager>.Instance.LeftAndInsertChatroomMessage(session);
					}
				}
			}
			finally
			{
				if (isLockTaken)
				{
					Monitor.Exit(ChatroomStore._sessionStorageLock);
				}
			}
			AppLog.Debug("ChatroomStore.RemoveChatroom.DeleteChatroomMessageFromDB");
			ChatMessageStore.DeleteChatroomMessageFromDB(chatroomId);
		}
		internal override void Save(GetChatInfoListResponseEntry resultEntry)
		{
			List<long> list;
			IEnumerable<ChatRoomInfoEntry> notSynchronizedEntries;
			IEnumerable<long> notSynchronizedChatroomIDs;

			// A null response is handled as an empty page.
			if (resultEntry == null)
			{
				resultEntry = new GetChatInfoListResponseEntry();
			}
			else
			{
				AppLog.Debug(resultEntry.ToString());
			}
			// When CurrentState holds the enum's default value, the page is discarded and nothing
			// changes.
			if (SquareApiManager.CurrentState == default(Presence2.ConnectionStage))
			{
				return;
			}
			CancellationToken cancellationToken = SingletonLazy<SquareApiManager>.Instance.GetCancellationToken;
			// On cancellation the paging state is cleared before the throw, so the next load
			// starts from the first page.
			if (cancellationToken.IsCancellationRequested)
			{
				ChatroomStore.LastUpdateTime = string.Empty;
				ChatroomStore.ChatRoomInfos = null;
				ChatroomStore._nextStartIdx = string.Empty;
			}
			CancellationToken cancellationToken2 = SingletonLazy<SquareApiManager>.Instance.GetCancellationToken;
			cancellationToken2.ThrowIfCancellationRequested();

			if (ChatroomStore.ChatRoomInfos == null)
			{
				ChatroomStore.ChatRoomInfos = resultEntry.ChatRoomInfos;
			}
			else
			{
				ChatroomStore.ChatRoomInfos = ChatroomStore.ChatRoomInfos.Concat(resultEntry.ChatRoomInfos);
			}
			ChatroomStore.LastUpdateTime = resultEntry.LastUpdateTime;
			
			// A non-empty cursor means more pages follow, so the method returns after storing it
			// and leaves reconciliation to the final page.
			if (string.IsNullOrEmpty(resultEntry.nextStartIdx))
			{
				ChatroomStore._nextStartIdx = string.Empty;
			}
			else
			{
				ChatroomStore._nextStartIdx = resultEntry.nextStartIdx;
				return;
			}
			AppLog.Debug("_sessionStorage.Count: {0}");
			bool isLockTaken = false;
			try
			{
				Monitor.Enter(ChatroomStore._sessionStorageLock, ref isLockTaken);
				// The IDs are taken from all pages combined, not only the last response.
				IEnumerable<long> serverChatroomIDs = ChatroomStore.ChatRoomInfos.Select((ChatRoomInfoEntry info) => info.ServerChatRoomId);
				list = (from chatroomID in ChatroomStore._sessionStorage.Keys
					where !serverChatroomIDs.Contains(chatroomID)
					select chatroomID).ToList<long>();
				using (List<long>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						long num = enumerator.Current;
					}
				}

				// An entry counts as synchronized only when the current user is listed as a member
				// with InSession set.
				IEnumerable<ChatRoomInfoEntry> synchronizeChatroomEntries = ChatroomStore.ChatRoomInfos.Where(new Func<ChatRoomInfoEntry, bool>(ChatroomStore.HasSync2ForSelf));

				notSynchronizedEntries = ChatroomStore.ChatRoomInfos.Except(synchronizeChatroomEntries);
				notSynchronizedChatroomIDs = 
						from room in notSynchronizedEntries
						select room.ServerChatRoomId;

				using (IEnumerator<long> enumerator2 = notSynchronizedChatroomIDs.GetEnumerator())
				{
					while (enumerator2.MoveNext())
					{
						long num2 = enumerator2.Current;
						// The receiving-broadcast chatroom is never marked NotInSession.
						if (num2 != RECEIVING_BROADCAST_CHATROOM_ID)
						{
							Session session = FindSession(num2);
							if (session != null)
							{
								// The session stays in storage; it is only marked as out and its
								// last sync marker is cleared.
								session.ChatroomState = ChatroomState.NotInSession;
								MessageSyncStore.ClearLastSyncMessage(session.ChatroomID);
							}
						}
					}
				}

				using (IEnumerator<ChatRoomInfoEntry> enumerator3 = synchronizeChatroomEntries.GetEnumerator())
				{
					while (enumerator3.MoveNext())
					{
						ChatRoomInfoEntry chatRoomInfoEntry = enumerator3.Current;
						Session session2;
						// An existing session has the server data merged into it and then
						// persisted.
						if (ChatroomStore._sessionStorage.ContainsKey(chatRoomInfoEntry.ServerChatRoomId))
						{
							session2 = ChatroomStore._sessionStorage[chatRoomInfoEntry.ServerChatRoomId];
							session2.MergeInfo(chatRoomInfoEntry, true);
							session2.PersistProperties();
						}
						else
						{
							// Applies the same membership test as HasSync2ForSelf before a new
							// session is created.
							ChatRoomMemberInfoEntry chatRoomMemberInfoEntry = chatRoomInfoEntry.ChatRoomMemberInfos.Where(m => m.Id == RegistrationInfoStore.SelfUserID).FirstOrDefault();
							if (chatRoomMemberInfoEntry == null || !chatRoomMemberInfoEntry.InSession)
							{
								AppLog.Debug("Not found chatroomSession serverID, not Insession  {0}", new object[]
								{
									chatRoomInfoEntry.ServerChatRoomId
								});
								continue;
							}
							else
							{
								// Session.Create adds the new session to _sessionStorage.
								session2 = Session.Create(chatRoomInfoEntry);

								if (SquareApiManager.CurrentState == Presence2.ConnectionStage.Connected)
								{
									AppLog.Debug("[AddChatroom] session.AllowChat : {0},{1}", new object[]
									{
											session2.ChatroomID,
											SquareApiManager.CurrentState
									});
									// The chat is opened over TCP only while connected.
									// In any other stage the session is just created.
									TcpResultCode tcpResultCode = session2.AllowChat(false);
								}
								else
								{
									AppLog.Debug("[AddChatroom] session.ChatroomState : {0},{1}", new object[]
									{
											session2.ChatroomID,
											SquareApiManager.CurrentState
									});
								}
							}
						}
						bool flag = ChatMessageStore.NeedMessageSync; 									
					}
				}
				// Clearing the gathered entries and the cursor ends this load, so the next Save
				// starts a new accumulation.
				ChatroomStore.ChatRoomInfos = null;
				ChatroomStore._nextStartIdx = string.Empty;
			}
			finally
			{
				if (isLockTaken)
				{
					Monitor.Exit(ChatroomStore._sessionStorageLock);
				}
			}
			AppLog.Debug("_sessionStorage Modified.Count: {0}");			
		}
		internal static IEnumerable<ChatRoomMemberInfoEntry> GetChatroomMembers(long chatroomId)
		{
			// Null when ChatRoomInfos is null, which is the case after a finished reconciliation
			// or a reset, and when no entry has the id.
			ChatRoomInfoEntry chatRoomInfoEntry = ChatRoomInfos?.FirstOrDefault((ChatRoomInfoEntry r) => r.ServerChatRoomId == chatroomId);
			return chatRoomInfoEntry?.ChatRoomMemberInfos;
		}
		/// <summary>
		/// When several pages contain the same ID, the first match is returned.
		/// </summary>
		internal static ChatRoomInfoEntry GetChatroomInfo(long chatroomId)
		{
			return ChatRoomInfos?.FirstOrDefault((ChatRoomInfoEntry r) => r.ServerChatRoomId == chatroomId);			
		}
		private static bool GetMonoSession(Session s)
		{
			return s.ChatroomType == ChatType.MONOLOGUE;
		}
		/// <summary>
		/// Returns false when the current user is absent from the member list or is present but not
		/// in session.
		/// </summary>
		private static bool HasSync2ForSelf(ChatRoomInfoEntry room)
		{
			return room.ChatRoomMemberInfos
				.FirstOrDefault(
					delegate(ChatRoomMemberInfoEntry info)
					{
						return info.Id == RegistrationInfoStore.SelfUserID && info.InSession;
					}
				) != null;
		}
	}
}
