/*
 * Declares the value sets and contracts shared by a messaging client, with no logic of its own.
 * The first namespace holds public enums for chat room, session, message, disconnect, presence and
 * thumbnail choices. The second holds internal status, result, connection, long-polling and
 * message-kind codes. It also defines interfaces for objects that serialize to a stream, requests
 * that wait in a queue, and persisted objects that track changed properties. All behaviour lives
 * in the types that implement these contracts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Google.ProtocolBuffers;
using evlaVo.Messenger.SquareApi.Persistance;

namespace evlaVo.Messenger.SquareApi
{
	public enum ChatroomState
	{
		Normal,
		NotExist,
		NotInSession
	}

	public enum CheckvChatJoinStatus
	{
		WINDOWS_JOINED,
		MOBILE_JOINED,
		NOTJOINED
	}

	public enum DisconnectCause
	{
		/// <summary>
		/// Because this member starts at -1, the members after it count up from 0, so
		/// DUPLICATED_LOGIN is 0 and SQUARE_REFRESHFAILED is 6.
		/// </summary>
		NETWORK_DISCONNECT = -1,
		DUPLICATED_LOGIN,
		SHUTDOWN_BY_MIRROR_DEVICE,
		UNBOUNDED_DEVICE,
		POWER_SUSPEND,
		DISCONNECT_BY_REQUEST,
		SECURITY_REASON,
		SQUARE_REFRESHFAILED
	}

	public enum MessageType
	{
		Text,
		Html,
		Rtf,
		Multipart,
		Media,
		Emoticon,
		NCustom,
		Reserve,
		App,
		AdaptiveCard
	}

	public enum OptionType
	{
		Alerts,
		OtherOptions
	}

	public enum ParticipantLeaveCause
	{
		None,
		Leave,
		Expelled,
		Deregistered
	}

	/// <summary>
	/// The attribute's error flag is not set, so code that uses this enum still compiles, with a
	/// warning.
	/// </summary>
	[Obsolete("Use SquarePresenceStatus")]
	public enum PresenceStates
	{
		Online,
		Online_Inactive,
		Busy,
		DoNotDisturb,
		ComeBackSoon,
		GetOff,
		Away,
		Offline,
		ResetState,
		Unknown,
		NotSet
	}

	public enum RejectOrTerminateReason
	{
		Busy,
		Decline,
		DeclineEverywhere,
		Forwarded,
		NotAcceptable,
		NotSpecified,
		Timeout,
		Unavailable
	}

	public enum SessionType
	{
		InstantMessasing,
		Conference,
		BroadCastSingle,
		BroadCast,
		Monologue,
		PersonalAssistant,
		CpaasSingle,
		CpaasGroup,
		OpenChat
	}

	public enum ThumbnailSize
	{
		SIZE_160x160,
		SIZE_239x0,
		SIZE_0x239
	}
}

namespace Presence2
{
	internal enum StatusCode
	{
		Ok,
		Pending,
		Accepted,
		/// <summary>
		/// Legacy = 3 is the value Legacy would get anyway after Accepted (2). The explicit numbers
		/// leave gaps: Failed = 6 skips 4 and 5, and Cancelled = 11 skips 9 and 10, so Closed ends
		/// at 21.
		/// </summary>
		[Obsolete]
		Legacy = 3,
		Failed = 6,
		Rejected,
		Timeout,
		Cancelled = 11,
		Expired,
		Invalid,
		Unauthorized,
		NotFound,
		Conflict,
		Throttled,
		Unavailable,
		Aborted,
		Retry,
		Closed
	}

	/// <summary>
	/// Casting any integer to this enum succeeds, but only None (0) and the seven listed numbers
	/// match a named member.
	/// </summary>
	internal enum ResultCode
	{
		None,
		SeeOther = 303,
		RequestTimeout = 408,
		TemporarilyUnavailable = 480,
		BusyHere = 486,
		NotAcceptableHere = 488,
		Decline = 603,
		NotAcceptableAnywhere = 605
	}

	internal enum HttpMethod
	{
		GET,
		POST,
		PUT
	}

	internal enum ConnectionStage
	{
		Idle,
		Connecting,
		Connected,
		Reconnecting,
		Closing
	}

	internal enum LongPollingState
	{
		CallbackExecute,
		NeedRequest,
		WorkingWithLongPolling
	}

	/// <summary>
	/// The first 46 members take the implicit values 0 to 45, and GetAllReadAckRequest = 48 leaves
	/// 46 and 47 unused. Each later run counts up from its own explicit value, for example
	/// AllowJoinReply = 68 and ChangeActiveConnectionReply = 112. Inserting a member inside a run
	/// shifts every value after it in that run.
	/// </summary>
	internal enum MessageKind
	{
		ChannelAuthRequest,
		ChannelAuthReply,
		ClientEcho,
		ClientEchoReply,
		ServerEcho,
		ServerEchoReply,
		CurrentTimeRequest,
		CurrentTimeReply,
		CreateChatroomRequest,
		CreateChatroomReply,
		ChatRequest,
		ChatReply,
		AllowChatRequest,
		AllowChatReply,
		GetAllUnreadMessageRequest,
		GetAllUnreadMessageReply,
		ForwardOnlineMessage,
		ForwardOnlineMessageReply,
		ForwardUnreadMessage,
		ForwardUnreadMessageReply,
		ReadMessageRequest,
		ReadMessageReply,
		EndChatRequest,
		EndChatReply,
		InviteRequest,
		InviteReply,
		RemoveMemberRequest,
		RemoveMemberReply,
		ChangeOwnerRequest,
		ChangeOwnerReply,
		ChangeChatroomMetaRequest,
		ChangeChatroomMetaReply,
		SubscribeTypingStatus,
		SubscribeTypingStatusReply,
		UnsubscribeTypingStatus,
		UnsubscribeTypingStatusReply,
		IsTyping,
		TypingUpdated,
		RecallMessageRequest,
		RecallMessageReply,
		DestroyChatroomRequest,
		DestroyChatroomReply,
		AcceptInvitation,
		AcceptInvitationReply,
		RefreshGroupKeyRequest,
		RefreshGroupKeyReply,
		GetAllReadAckRequest = 48,
		GetAllReadAckReply,
		ImportantMessageRequest = 57,
		ImportantMessageReply,
		WelcomeRequest = 61,
		WelcomeReply,
		UpdateMessageRequest,
		UpdateMessageResponse,
		JoinRequest,
		JoinReply,
		AllowJoinRequest,
		AllowJoinReply,
		AlternativePushRequest = 90,
		AlternativePushReply,
		NotificationRequest = 95,
		NotificationReply,
		ConnectionReset = 110,
		ChangeActiveConnectionRequest,
		ChangeActiveConnectionReply
	}

	internal class ChatroomIndex
	{
		/// <summary>
		/// The field is static and has no initializer here, so it stays null until some code
		/// assigns it, and all callers share the same dictionary.
		/// </summary>
		internal static Dictionary<string, int> Entries;
	}

	internal interface IStreamSerializable
	{
		bool Dequeued
		{
			get;
			set;
		}

		/// <summary>
		/// The high-priority flag is passed through unchanged; its effect depends on the
		/// implementing type.
		/// </summary>
		bool TryWriteTo(Stream stream, bool highPriority);

		void ReadFrom(Stream stream);
	}

	internal delegate void StateChangedHandler(object sender, EventArgs e);

	/// <summary>
	/// Besides the send and callback methods, each queued entry carries an identifier, the time it
	/// was queued and a priority flag, all settable by the queue's owner.
	/// </summary>
	internal interface IQueuedRequest
	{
		long Id
		{
			get;
			set;
		}

		DateTime QueueTime
		{
			get;
			set;
		}

		bool IsHighPriority
		{
			get;
			set;
		}

		void SetPayload(IMessageLite payload);

		void Prepare();

		/// <summary>
		/// When highPriority is omitted, it defaults to false.
		/// </summary>
		bool TrySend(bool highPriority = false);

		void OnSent();

		void OnFailed();
	}

	internal interface IPersistentObject
	{
		event PropertyChangedEventHandlerEx PropertyChanged;

		List<PropertyChangedEventArgs> ChangedProperties
		{
			get;
			set;
		}

		void OnPropertyChanged(PropertyChangedEventArgs e);

		void PersistProperties();

		void ClearChangedProperty();
	}
}
