/*
 * Exposes the manager's public notification surface: status properties read from the manager's own
 * fields or from SystemInfoStore, and events whose add and remove accessors forward to backing
 * delegates of the partial class. Each public add first removes the incoming handler and then adds
 * it, so a subscriber that registers the same delegate twice is still called once per raise. A few
 * private events forward to handler fields with a plain add. Matching internal Raise methods pass
 * those fields, the manager as sender and a newly built args object to
 * DelegateExpansion.CrossInvoke. Several public event names map to backing delegates with
 * unrelated names, so raising code must use the backing name.
 */
using System;
using System.Collections.Generic;
using System.Web;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.Event;
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.Utility.Encryption;
using evlaVo.Messenger.Utility.Helper.Pattern;

namespace evlaVo.Messenger.SquareApi
{
	public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
	{
		/// <summary>
		/// Public read, internal write: code outside the assembly can see why the connection
		/// dropped, but only this assembly can record it in the disconnectCause field.
		/// </summary>
		public DisconnectCause DisconnectCause
		{
			get { return disconnectCause; }
			internal set { disconnectCause = value; }
		}

		/// <summary>
		/// Unlike DisconnectCause, both accessors are public, so any caller may overwrite the
		/// stored presence state; the setter does no validation and raises no event.
		/// </summary>
		public SquarePresenceState LastPresenceState
		{
			get { return lastPresenceState; }
			set { lastPresenceState = value; }
		}

		/// <summary>
		/// Reads SystemInfoStore on every access instead of caching, so a change to WebConferenceCd
		/// there shows up on the next read.
		/// </summary>
		public string WebConferenceCode
		{
			get { return SystemInfoStore.WebConferenceCd; }
		}

		/// <summary>
		/// Keeps the first two characters of SystemInfoStore.LangCode and lowercases them: "KO-kr"
		/// gives "ko", and "en" gives "en". A stored code shorter than two characters makes
		/// Substring throw ArgumentOutOfRangeException on every read, and a null code throws
		/// NullReferenceException.
		/// </summary>
		public string LangCode
		{
			get { return SystemInfoStore.LangCode.Substring(0, 2).ToLower(); }
		}

		/// <summary>
		/// Removing before adding keeps the invocation list free of duplicates. Removing a handler
		/// that is absent does nothing, so a first subscription simply adds. A repeat subscription
		/// drops the existing entry and adds it again, leaving exactly one. Equality is delegate
		/// equality (same method on the same target), so two separate handler objects that only
		/// behave alike are both kept. The same pattern is used by every public event below.
		/// </summary>
		public event AddContactInitiatedEventHandler AddContactInitiated
		{
			add
			{
				AddContactInitiated2 -= value;
				AddContactInitiated2 += value;
			}
			remove
			{
				// Unsubscribing a handler that was never added leaves the list unchanged, and a
				// null backing delegate stays null.
				AddContactInitiated2 -= value;
			}
		}

		public event ChatroomEventHandler ChatroomAdded
		{
			add
			{
				ChatroomAdded2 -= value;
				ChatroomAdded2 += value;
			}
			remove
			{
				ChatroomAdded2 -= value;
			}
		}

		public event ChatroomEventHandler ChatroomRemoved
		{
			add
			{
				ChatroomRemoved2 -= value;
				ChatroomRemoved2 += value;
			}
			remove
			{
				ChatroomRemoved2 -= value;
			}
		}

		public event ChatroomEventHandler AddFavoriteChatroom
		{
			add
			{
				AddFavoriteChatroom2 -= value;
				AddFavoriteChatroom2 += value;
			}
			remove
			{
				AddFavoriteChatroom2 -= value;
			}
		}

		public event ChatroomEventHandler DelFavoriteChatroom
		{
			add
			{
				DelFavoriteChatroom2 -= value;
				DelFavoriteChatroom2 += value;
			}
			remove
			{
				DelFavoriteChatroom2 -= value;
			}
		}

		public event ContactAddedToGroupEventHandler ContactAddedToGroupDone
		{
			add
			{
				ContactAddedToGroup2 -= value;
				ContactAddedToGroup2 += value;
			}
			remove
			{
				ContactAddedToGroup2 -= value;
			}
		}

		/// <summary>
		/// The backing delegate is ContactRemovedFromGroup, without the 2 suffix used by the
		/// neighbouring events, so raising code must target that name.
		/// </summary>
		public event ContactRemovedFromGroupEventHandler ContactRemovedFromGroupDone
		{
			add
			{
				ContactRemovedFromGroup -= value;
				ContactRemovedFromGroup += value;
			}
			remove
			{
				ContactRemovedFromGroup -= value;
			}
		}

		public event ContactAddedEventHandler ContactAdded
		{
			add
			{
				ContactAdded2 -= value;
				ContactAdded2 += value;
			}
			remove
			{
				ContactAdded2 -= value;
			}
		}

		public event ContactAddBlockedEventHandler ContactAddBlocked
		{
			add
			{
				ContactAddBlocked2 -= value;
				ContactAddBlocked2 += value;
			}
			remove
			{
				ContactAddBlocked2 -= value;
			}
		}

		public event ContactCopiedEventHandler ContactCopied
		{
			add
			{
				ContactCopied2 -= value;
				ContactCopied2 += value;
			}
			remove
			{
				ContactCopied2 -= value;
			}
		}

		public event ContactMovedEventHandler ContactMoved
		{
			add
			{
				ContactMoved2 -= value;
				ContactMoved2 += value;
			}
			remove
			{
				ContactMoved2 -= value;
			}
		}

		public event ContactRemovedEventHandler ContactRemoved
		{
			add
			{
				ContactRemoved2 -= value;
				ContactRemoved2 += value;
			}
			remove
			{
				ContactRemoved2 -= value;
			}
		}

		public event DisconnectedEventHandler Disconnected
		{
			add
			{
				Disconnected2 -= value;
				Disconnected2 += value;
			}
			remove
			{
				Disconnected2 -= value;
			}
		}

		public event IncomingConferenceInviteEventHandler IncomingConferenceInvite
		{
			add
			{
				IncomingConferenceInvite2 -= value;
				IncomingConferenceInvite2 += value;
			}
			remove
			{
				IncomingConferenceInvite2 -= value;
			}
		}

		/// <summary>
		/// Subscribers are stored in IncomingImSession, not in a field named after the public
		/// event.
		/// </summary>
		public event IncomingImSessionEventHandler IncomingImSessionRequested
		{
			add
			{
				IncomingImSession -= value;
				IncomingImSession += value;
			}
			remove
			{
				IncomingImSession -= value;
			}
		}

		public event InvitedToConfereneEventHandler InvitedToConference
		{
			add
			{
				InvitedToConference2 -= value;
				InvitedToConference2 += value;
			}
			remove
			{
				InvitedToConference2 -= value;
			}
		}

		/// <summary>
		/// GroupInit handlers are stored in Refreshed, so they run whenever Refreshed is raised,
		/// whatever the public name suggests.
		/// </summary>
		public event EventHandler GroupInit
		{
			add
			{
				Refreshed -= value;
				Refreshed += value;
			}
			remove
			{
				Refreshed -= value;
			}
		}

		public event GroupAddedEventHandler GroupAdded
		{
			add
			{
				GroupAdded2 -= value;
				GroupAdded2 += value;
			}
			remove
			{
				GroupAdded2 -= value;
			}
		}

		public event GroupPropertyUpdatedEventHandler GroupPropertyUpdated
		{
			add
			{
				GroupPropertyUpdated2 -= value;
				GroupPropertyUpdated2 += value;
			}
			remove
			{
				GroupPropertyUpdated2 -= value;
			}
		}

		public event GroupRemovedEventHandler GroupRemoved
		{
			add
			{
				GroupRemoved2 -= value;
				GroupRemoved2 += value;
			}
			remove
			{
				GroupRemoved2 -= value;
			}
		}

		/// <summary>
		/// The logon and logoff start events are backed by LogonInit and LogoffInit, while the
		/// matching done events use the 2-suffixed names.
		/// </summary>
		public event LogonInitEventHandler LogonInitiated
		{
			add
			{
				LogonInit -= value;
				LogonInit += value;
			}
			remove
			{
				LogonInit -= value;
			}
		}

		public event LogonDoneEventHandler LogonDone
		{
			add
			{
				LogonDone2 -= value;
				LogonDone2 += value;
			}
			remove
			{
				LogonDone2 -= value;
			}
		}

		public event LogoffInitEventhandler LogoffInitiated
		{
			add
			{
				LogoffInit -= value;
				LogoffInit += value;
			}
			remove
			{
				LogoffInit -= value;
			}
		}

		public event LogoffDoneEventHandler LogoffDone
		{
			add
			{
				LogoffDone2 -= value;
				LogoffDone2 += value;
			}
			remove
			{
				LogoffDone2 -= value;
			}
		}

		public event ProbeStateDoneEventHandler ProbeStateDone
		{
			add
			{
				ProbeStateDone2 -= value;
				ProbeStateDone2 += value;
			}
			remove
			{
				ProbeStateDone2 -= value;
			}
		}

		public event ProbeStateSuccessEventHandler ProbeStateSuccess
		{
			add
			{
				ProbeStateSuccess2 -= value;
				ProbeStateSuccess2 += value;
			}
			remove
			{
				ProbeStateSuccess2 -= value;
			}
		}

		public event UnreadCountBadgeUpdateEventHandler UnreadCountBadgeUpdate
		{
			add
			{
				UnreadCountBadgeUpdate2 -= value;
				UnreadCountBadgeUpdate2 += value;
			}
			remove
			{
				UnreadCountBadgeUpdate2 -= value;
			}
		}

		public event LogonInPrgressEventHandler LogonInProgress
		{
			add
			{
				LogonInProgress2 -= value;
				LogonInProgress2 += value;
			}
			remove
			{
				LogonInProgress2 -= value;
			}
		}

		#region OptionsModified

		/// <summary>
		/// Same at-most-once subscription as the events above, backed by OptionsModified2.
		/// </summary>
		public event OptionsModifiedEventHandler OptionsModified
		{
			add
			{
				OptionsModified2 -= value;
				OptionsModified2 += value;
			}
			remove
			{
				OptionsModified2 -= value;
			}
		}

		#endregion

		#region ReconnectDone

		/// <summary>
		/// The backing delegate here is the underscore-prefixed _reconnectDone field.
		/// </summary>
		public event ReconnectDoneEventHandler ReconnectDone
		{
			add
			{
				_reconnectDone -= value;
				_reconnectDone += value;
			}
			remove
			{
				_reconnectDone -= value;
			}
		}

		#endregion

		#region TcpChannelIdle

		public event TcpChannelIdleEventHandler TcpChannelIdle
		{
			add
			{
				TcpChannelIdle2 -= value;
				TcpChannelIdle2 += value;
			}
			remove
			{
				TcpChannelIdle2 -= value;
			}
		}

		#endregion

		#region StartOpenChatDone

		public event StartOpenChatDoneEventHandler StartOpenChatDone
		{
			add
			{
				StartOpenChatDone2 -= value;
				StartOpenChatDone2 += value;
			}
			remove
			{
				StartOpenChatDone2 -= value;
			}
		}

		#endregion

		#region StartConferenceDone

		public event StartConferenceDoneEventHandler StartConferenceDone
		{
			add
			{
				StartConferenceDone2 -= value;
				StartConferenceDone2 += value;
			}
			remove
			{
				StartConferenceDone2 -= value;
			}
		}

		#endregion

		#region StartMonologueDone

		public event StartMonologueDoneEventHandler StartMonologueDone
		{
			add
			{
				StartMonologueDone2 -= value;
				StartMonologueDone2 += value;
			}
			remove
			{
				StartMonologueDone2 -= value;
			}
		}

		#endregion

		#region StartImSessionInitiated

		public event StartImSessionInitiatedEventHandler StartImSessionInitiated
		{
			add
			{
				StartImSessionInitiated2 -= value;
				StartImSessionInitiated2 += value;
			}
			remove
			{
				StartImSessionInitiated2 -= value;
			}
		}

		#endregion

		public event ChangeImToConferenceSessionEventHandler ChangeImToConferenceSession
		{
			add
			{
				ChangeImToConferenceSession2 -= value;
				ChangeImToConferenceSession2 += value;
			}
			remove
			{
				ChangeImToConferenceSession2 -= value;
			}
		}

		#region GroupAndContactSync

		/// <summary>
		/// The sync start and done events map to ConnectedEvent, ReconnectedEvent, PausedEvent,
		/// SyncedEvent, ResumedEvent and RefreshedEvent. A handler therefore fires when its backing
		/// event is raised, so trace the backing name, not the public one, when changing when a
		/// sync notification appears.
		/// </summary>
		public event EventHandler GroupAndContactSyncStart
		{
			add
			{
				ConnectedEvent -= value;
				ConnectedEvent += value;
			}
			remove
			{
				ConnectedEvent -= value;
			}
		}

		#endregion

		#region GroupAndContactSyncDone

		/// <summary>
		/// GroupAndContactSyncDone handlers are stored in ReconnectedEvent.
		/// </summary>
		public event EventHandler GroupAndContactSyncDone
		{
			add
			{
				ReconnectedEvent -= value;
				ReconnectedEvent += value;
			}
			remove
			{
				ReconnectedEvent -= value;
			}
		}

		#endregion

		#region ChatroomSyncStart

		/// <summary>
		/// ChatroomSyncStart handlers are stored in PausedEvent.
		/// </summary>
		public event EventHandler ChatroomSyncStart
		{
			add
			{
				PausedEvent -= value;
				PausedEvent += value;
			}
			remove
			{
				PausedEvent -= value;
			}
		}

		#endregion

		#region ChatroomSyncDone

		/// <summary>
		/// ChatroomSyncDone handlers are stored in SyncedEvent.
		/// </summary>
		public event EventHandler ChatroomSyncDone
		{
			add
			{
				SyncedEvent -= value;
				SyncedEvent += value;
			}
			remove
			{
				SyncedEvent -= value;
			}
		}

		#endregion

		#region GetProfileFailed

		public event GetProfileFailedEventHandler GetProfileFailed
		{
			add
			{
				GetProfileFailed2 -= value;
				GetProfileFailed2 += value;
			}
			remove
			{
				GetProfileFailed2 -= value;
			}
		}

		#endregion

		#region ProfileByNameUpdated

		public event ProfileByNameUpdatedEventHandler ProfileByNameUpdated
		{
			add
			{
				ProfileByNameUpdated2 -= value;
				ProfileByNameUpdated2 += value;
			}
			remove
			{
				ProfileByNameUpdated2 -= value;
			}
		}

		#endregion

		#region ParticipantsProfileUpdatedDone

		/// <summary>
		/// The backing delegate is ParticipantsProfileUpdated, without the Done suffix that the
		/// public name carries.
		/// </summary>
		public event ParticipantsProfileUpdatedEventHandler ParticipantsProfileUpdatedDone
		{
			add
			{
				ParticipantsProfileUpdated -= value;
				ParticipantsProfileUpdated += value;
			}
			remove
			{
				ParticipantsProfileUpdated -= value;
			}
		}

		#endregion

		#region ForwardUnreadMessageSyncStart

		/// <summary>
		/// ForwardUnreadMessageSyncStart handlers are stored in ResumedEvent.
		/// </summary>
		public event EventHandler ForwardUnreadMessageSyncStart
		{
			add
			{
				ResumedEvent -= value;
				ResumedEvent += value;
			}
			remove
			{
				ResumedEvent -= value;
			}
		}

		#endregion

		#region ForwardUnreadMessageSyncDone

		/// <summary>
		/// ForwardUnreadMessageSyncDone handlers are stored in RefreshedEvent, which is a different
		/// delegate from the Refreshed behind GroupInit.
		/// </summary>
		public event EventHandler ForwardUnreadMessageSyncDone
		{
			add
			{
				RefreshedEvent -= value;
				RefreshedEvent += value;
			}
			remove
			{
				RefreshedEvent -= value;
			}
		}

		#endregion

		#region ShowUnreadMessageCountOnBalloonStart

		/// <summary>
		/// Plain EventHandler backed by the _showUnreadMessageCountOnBalloon field.
		/// </summary>
		public event EventHandler ShowUnreadMessageCountOnBalloonStart
		{
			add
			{
				_showUnreadMessageCountOnBalloon -= value;
				_showUnreadMessageCountOnBalloon += value;
			}
			remove
			{
				_showUnreadMessageCountOnBalloon -= value;
			}
		}

		#endregion

		#region GetEmoticonListDone

		public event GetEmoticonListDoneEventHandler GetEmoticonListDone
		{
			add
			{
				GetEmoticonListDone2 -= value;
				GetEmoticonListDone2 += value;
			}
			remove
			{
				GetEmoticonListDone2 -= value;
			}
		}

		#endregion

		/// <summary>
		/// This event is private and has no remove-then-add step. Adding the same handler twice
		/// stores it twice, so it runs twice per raise, and one remove takes out only the last
		/// copy. RaiseAddKeywordDone reads addKeywordDoneHandler directly rather than going through
		/// this event.
		/// </summary>
		private event EventHandler<AddKeywordDoneArgs> AddKeywordDone2
		{
			add
			{
				addKeywordDoneHandler += value;
			}
			remove
			{
				addKeywordDoneHandler -= value;
			}
		}

		/// <summary>
		/// Wraps the setting entry in a new AddKeywordDoneArgs and hands it to
		/// DelegateExpansion.CrossInvoke with the current addKeywordDoneHandler value and this
		/// manager as sender; any handling of a null handler list is left to CrossInvoke.
		/// </summary>
		internal void RaiseAddKeywordDone(SettingValueEntry settingValueEntry)
		{
			DelegateExpansion.CrossInvoke(addKeywordDoneHandler, this, new AddKeywordDoneArgs(settingValueEntry));
		}

		#region EmoticonFileDownloadDone

		public event EmoticonFileDownloadDoneEventHandler EmoticonFileDownloadDone
		{
			add
			{
				EmoticonFileDownloadDone2 -= value;
				EmoticonFileDownloadDone2 += value;
			}
			remove
			{
				EmoticonFileDownloadDone2 -= value;
			}
		}

		#endregion

		#region EmoticonPreviewImageDownloadDone

		public event EmoticonPreviewImageDownloadDoneEventHandler EmoticonPreviewImageDownloadDone
		{
			add
			{
				EmoticonPreviewImageDownloadDone2 -= value;
				EmoticonPreviewImageDownloadDone2 += value;
			}
			remove
			{
				EmoticonPreviewImageDownloadDone2 -= value;
			}
		}

		#endregion

		#region DeleteEmoticonDone

		public event DeleteEmoticonDoneEventHandler DeleteEmoticonDone
		{
			add
			{
				DeleteEmoticonDone2 -= value;
				DeleteEmoticonDone2 += value;
			}
			remove
			{
				DeleteEmoticonDone2 -= value;
			}
		}

		#endregion

		#region GetScheduleListDone

		public event GetScheduleListDoneEventHandler GetScheduleListDone
		{
			add
			{
				GetScheduleListDone2 -= value;
				GetScheduleListDone2 += value;
			}
			remove
			{
				GetScheduleListDone2 -= value;
			}
		}

		#endregion

		#region RemoveKeywordDone

		/// <summary>
		/// Private, with a plain add like AddKeywordDone2, so duplicate subscriptions are kept;
		/// RaiseRemoveKeywordDone invokes removeKeywordDoneHandler.
		/// </summary>
		private event EventHandler<RemoveKeywordDoneArgs> RemoveKeywordDone2
		{
			add
			{
				removeKeywordDoneHandler += value;
			}
			remove
			{
				removeKeywordDoneHandler -= value;
			}
		}

		/// <summary>
		/// Same raise path as RaiseAddKeywordDone, but the entry is wrapped in
		/// RemoveKeywordDoneArgs and sent to removeKeywordDoneHandler.
		/// </summary>
		internal void RaiseRemoveKeywordDone(SettingValueEntry settingValueEntry)
		{
			DelegateExpansion.CrossInvoke(removeKeywordDoneHandler, this,
				new RemoveKeywordDoneArgs(settingValueEntry));
		}

		/// <summary>
		/// Private, with a plain add and no duplicate guard; its handlers live in
		/// modifyKeywordDoneHandler.
		/// </summary>
		private event EventHandler<ModifyKeywordDoneArgs> ModifyKeywordDone2
		{
			add
			{
				modifyKeywordDoneHandler += value;
			}
			remove
			{
				modifyKeywordDoneHandler -= value;
			}
		}

		/// <summary>
		/// Wraps the entry in ModifyKeywordDoneArgs and passes it with this manager to CrossInvoke
		/// for modifyKeywordDoneHandler.
		/// </summary>
		internal void RaiseModifyKeywordDone(SettingValueEntry settingValueEntry)
		{
			DelegateExpansion.CrossInvoke(modifyKeywordDoneHandler, this,
				new ModifyKeywordDoneArgs(settingValueEntry));
		}

		#endregion

		#region ReadPollDone

		public event ReadPollDoneEventHandler ReadPollDone
		{
			add
			{
				ReadPollDone2 -= value;
				ReadPollDone2 += value;
			}
			remove
			{
				ReadPollDone2 -= value;
			}
		}

		#endregion

		#region ReadPollListDone

		public event ReadPollListDoneEventHandler ReadPollListDone
		{
			add
			{
				ReadPollListDone2 -= value;
				ReadPollListDone2 += value;
			}
			remove
			{
				ReadPollListDone2 -= value;
			}
		}

		#endregion

		#region CreatePollDone

		public event CreatePollDoneEventHandler CreatePollDone
		{
			add
			{
				CreatePollDone2 -= value;
				CreatePollDone2 += value;
			}
			remove
			{
				CreatePollDone2 -= value;
			}
		}

		#endregion

		#region CreatePollMaximumCountFail

		/// <summary>
		/// The event and its delegate type share the name CreatePollMaximumCountFail, which C#
		/// allows; subscribers go into CreatePollMaximumCountFail2.
		/// </summary>
		public event CreatePollMaximumCountFail CreatePollMaximumCountFail
		{
			add
			{
				CreatePollMaximumCountFail2 -= value;
				CreatePollMaximumCountFail2 += value;
			}
			remove
			{
				CreatePollMaximumCountFail2 -= value;
			}
		}

		#endregion

		#region ReceiveReactionInfoDone

		/// <summary>
		/// Private, with a plain add and no duplicate guard, backed by
		/// receivedReactionInfoDoneHandler.
		/// </summary>
		private event EventHandler<ReceivedReactionInfoDoneArgs> ReceivedReactionInfoDone
		{
			add
			{
				receivedReactionInfoDoneHandler += value;
			}
			remove
			{
				receivedReactionInfoDoneHandler -= value;
			}
		}

		/// <summary>
		/// Packs the message session number and the reaction list into a new
		/// ReceivedReactionInfoDoneArgs; the list passes straight through as the caller supplied
		/// it.
		/// </summary>
		internal void RaiseReceivedReactionInfoDone(long messageSessionNo, List<ReactionEntry> reactionEntryList)
		{
			DelegateExpansion.CrossInvoke(receivedReactionInfoDoneHandler, this, new ReceivedReactionInfoDoneArgs(messageSessionNo, reactionEntryList));
		}

		#endregion

		#region GetBotCommandList

		/// <summary>
		/// Private, and unlike the public events it has no duplicate guard; handlers are kept in
		/// getBotCommandListHandler.
		/// </summary>
		private event GetBotCommandListEventHandler GetBotCommandListDone2
		{
			add
			{
				getBotCommandListHandler += value;
			}
			remove
			{
				getBotCommandListHandler -= value;
			}
		}

		/// <summary>
		/// Wraps the team id and the bot command sequence in GetBotCommandListEventHandlerArgs and
		/// dispatches them through CrossInvoke with this manager as sender. The sequence is handed
		/// on as given, so a deferred enumerable is evaluated only when a handler reads it.
		/// </summary>
		internal void RaiseGetBotCommandListDone(string teamId, IEnumerable<ChatbotCommandListResponseEntry.BotCommand> commandEntries)
		{
			DelegateExpansion.CrossInvoke(getBotCommandListHandler, this, new GetBotCommandListEventHandlerArgs(teamId, commandEntries));
		}

		#endregion
	}
}
