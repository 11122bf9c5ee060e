using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Timers;

using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Model;
using Google.ProtocolBuffers;
using System.IO;
using evlaVo.Messenger.Utility.Helper.StringRegex;
using evlaVo.Messenger.Utility.Helper.Pattern;
using Google.ProtocolBuffers.Collections;
using System.Timers;
using evlaVo.Messenger.SquareApi.InfoStore;

using Util = evlaVo.Messenger.SquareApi.Util;


namespace Presence2
{
	#region GetAllReadAck

	internal class GetAllReadAckRequest2 : RequestPacket<GetAllReadAckRequest>, IRequest, IStreamSerializable
	{
		public GetAllReadAckRequest2(long requestId)
			: base(requestId)
		{
			// Each reply's message type is its request's type plus one: 48/49, 14/15, 6/7, 57/58,
			// 20/21, 38/39, 26/27, 4/5, 32/33, 34/35.
			MessageCode = (byte)MessageKind.GetAllReadAckRequest;

			var builder = GetAllReadAckRequest.CreateBuilder().SetRequestId(requestId);
			// A zero timestamp leaves the field unset instead of sending 0, so the request carries
			// no lower bound then.
			if (ReadAckStore.LastReadAckTimestamp != 0)
				builder.SetLastReadAckTimestamp(ReadAckStore.LastReadAckTimestamp);

			Message = builder.Build();
		}
	}

	internal class ReadAckCall : ResponsePacket<GetAllReadAckReply>, IReply, IStreamSerializable
	{
		public ReadAckCall()
		{
			MessageCode = (byte)MessageKind.GetAllReadAckReply;
		}
	}

	#endregion

	#region GetAllUnreadMessage

	internal class GetAllUnreadRequest : RequestPacket<GetAllUnreadMessageRequest>, IRequest, IStreamSerializable
	{
		public GetAllUnreadRequest(long requestId)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.GetAllUnreadMessageRequest;

			Message = GetAllUnreadMessageRequest.CreateBuilder().SetRequestId(requestId).Build();
		}
	}

	internal class GetAllUnreadCall : ResponsePacket<GetAllUnreadMessageReply>, IReply, IStreamSerializable
	{
		public GetAllUnreadCall()
		{
			MessageCode = (byte)MessageKind.GetAllUnreadMessageReply;
		}
	}

	#endregion

	#region CurrentTime

	internal class CurrentTimeRequest2 : RequestPacket<CurrentTimeRequest>, IRequest, IStreamSerializable
	{
		public CurrentTimeRequest2(long requestId)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.CurrentTimeRequest;
			Message = CurrentTimeRequest.CreateBuilder().SetRequestId(requestId).Build();
		}
	}

	internal class CurrentTimeResponse : ResponsePacket<CurrentTimeReply>, IReply, IStreamSerializable
	{
		public CurrentTimeResponse()
		{
			MessageCode = (byte)MessageKind.CurrentTimeReply;
		}

		/// <summary>
		/// The base read runs first, and PayLoad is parsed into the typed reply only after it.
		/// </summary>
		protected override ResponsePacket<CurrentTimeReply> ReadPayload(Stream stream)
		{
			base.ReadPayload(stream);
			Message = CurrentTimeReply.ParseFrom(PayloadBytes);
			return this;
		}
	}

	#endregion

	#region ImportantMessage

	internal class ImportantMessageRequest2 : RequestPacket<ImportantMessageRequest>, IRequest, IStreamSerializable
	{
		public long MsgSentTime;
		public string MsgInfo = string.Empty;

		public ImportantMessageRequest2(long requestId, ImportantMessageRequestType requestType, long userId, long deviceId, long chatroomId, long msgId, long alarmTime)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.ImportantMessageRequest;
			var builder = ImportantMessageRequest.CreateBuilder();
			// The looked-up message is read only in the REGIST branch. For other request types
			// MsgInfo stays empty and MsgSentTime stays 0, and both are still sent.
			ISquareMessage message = SquareApiManager.Instance.GetMessageById(msgId);
			if (requestType == ImportantMessageRequestType.REGIST)
			{
				ImportantMessageContentsEntry imContentsEntry = new ImportantMessageContentsEntry();
				imContentsEntry.MsgId = message.MessageId;
				imContentsEntry.MsgType = (int)message.Type;
				imContentsEntry.Sender = message.Sender.UserID;
				// Sent time is in Unix milliseconds, the same unit as MsgSentTime below.
				imContentsEntry.SentTime = Util.Timestamp.DateTimeToUnixTime(message.SentTime, Util.Timestamp.TimestampType.MiliSecond);

				if (message.Type == MsgType.RTF)
				{
					// With compression on, RTF content becomes the COMPRESSED marker followed by
					// the zipped original text. Otherwise the content goes out as stored.
					if (PolicyStore.UseCompressedMessage) imContentsEntry.Content =
							ETCItemType.COMPRESSED + Util.ZipHelper.ZipText(message.Content.GetOriginalMsg());
					else imContentsEntry.Content = message.Content;
				}
				else
				{
					imContentsEntry.Content = message.Content;
				}

				imContentsEntry.SenderLocalName = message.Sender.LocalName;
				imContentsEntry.SenderGlobalName = message.Sender.GlobalName;
				imContentsEntry.SenderProfileUrl = message.Sender.ProfileImageUrl;
				// This value goes in the request's MsgSentTime field as well as in the entry.
				MsgSentTime = Util.Timestamp.DateTimeToUnixTime(message.SentTime, Util.Timestamp.TimestampType.MiliSecond);
				
				// MsgInfo carries the entry's text form, not its binary encoding.
				MsgInfo = imContentsEntry.ToString();
			}

			Message = builder.SetRequestId(requestId)
				.SetRequestType(requestType)
				.SetUserId(userId)
				.SetDeviceId(deviceId)
				.SetChatroomId(chatroomId)
				.SetMsgId(msgId)
				.SetMsgInfo(MsgInfo)
				.SetMsgSentTime(MsgSentTime)
				.SetAlarmTime(alarmTime)
				.BuildParsed();
		}
	}

	internal class ImportantMessageCall : ResponsePacket<ImportantMessageReply>, IReply, IStreamSerializable
	{
		public ImportantMessageCall()
		{
			MessageCode = (byte)MessageKind.ImportantMessageReply;
		}

		/// <summary>
		/// The base result is not used; this packet is returned with the parsed reply.
		/// </summary>
		protected override ResponsePacket<ImportantMessageReply> ReadPayload(Stream stream)
		{
			ResponsePacket<ImportantMessageReply> returnValue = base.ReadPayload(stream);
			Message = ImportantMessageReply.ParseFrom(PayloadBytes);
			return this;
		}
	}

	#endregion

	#region IsTyping

	internal class IsTypingPacket : RequestPacket<evlaVo.Messenger.SquareApi.TcpMessage.Gpb.IsTyping>, IRequest, IStreamSerializable
	{
		/// <summary>
		/// refrsh is passed unchanged to the Refresh field.
		/// </summary>
		public IsTypingPacket(long requestId, long chatroomId, string state, evlaVo.Messenger.SquareApi.TcpMessage.Gpb.IsTypingContentType contenttype, int refrsh)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.IsTyping;
			Message = evlaVo.Messenger.SquareApi.TcpMessage.Gpb.IsTyping.CreateBuilder().SetRequestId(requestId)
										.SetChatroomId(chatroomId)
										.SetState(state)
										.SetContentType(contenttype)
										.SetRefresh(refrsh)
										.Build();
		}
	}

	/// <summary>
	/// No message type is set for this placeholder reply.
	/// </summary>
	internal class PlaceholderReplyPacket : ResponsePacket<EmptyStateHolder>, IReply, IStreamSerializable
	{ }

	#endregion

	#region Notification

	/// <summary>
	/// Wraps a notification that has already been parsed. No message type is set here, so this
	/// packet is never built from a stream by its own constructor.
	/// </summary>
	internal class NotificationPacket : ResponsePacket<NotificationRequest>, IRequest, IStreamSerializable
	{
		internal NotificationPacket(NotificationRequest gpb)
		{
			Message = gpb;
		}
	}

	/// <summary>
	/// Built as an outgoing packet that answers a notification, keyed by the notification's id.
	/// </summary>
	internal class NotificationReply2 : RequestPacket<NotificationReply>, IReply, IStreamSerializable
	{
		internal NotificationReply2(long requestId, string notiId)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.NotificationReply;
			Message = evlaVo.Messenger.SquareApi.TcpMessage.Gpb.NotificationReply.CreateBuilder()
				.SetRequestId(requestId)
				.SetNotiId(notiId)
				.Build();
		}
	}

	#endregion

	#region ReadMessage

	internal class ReadAckRequest : RequestPacket<ReadMessageRequest>, IRequest, IStreamSerializable
	{
		public ReadAckRequest(long requestId, long chatroomId, InboxEntry inbox)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.ReadMessageRequest;
			Message = ReadMessageRequest.CreateBuilder().SetRequestId(requestId)
										.SetChatroomId(chatroomId)
										.SetInboxEntry(inbox)
										.Build();
		}
	}

	internal class ReadAckReply : ResponsePacket<ReadMessageReply>, IReply, IStreamSerializable
	{
		public ReadAckReply()
		{
			MessageCode = (byte)MessageKind.ReadMessageReply;
		}

		protected override ResponsePacket<ReadMessageReply> ReadPayload(Stream stream)
		{
			ResponsePacket<ReadMessageReply> returnValue = base.ReadPayload(stream);
			Message = ReadMessageReply.ParseFrom(PayloadBytes);
			return this;
		}
	}

	#endregion

	#region RecallMessage
	internal class RecallMessageRequest2 : RequestPacket<RecallMessageRequest>, IRequest, IStreamSerializable
	{
		public RecallMessageRequest2(long requestId, long chatroomId, long msgId, long sentTime)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.RecallMessageRequest;
			Message = RecallMessageRequest.CreateBuilder().SetRequestId(requestId)
										.SetChatroomId(chatroomId)
										.SetMsgId(msgId)
										.SetSentTime(sentTime)
										.Build();
		}

		/// <summary>
		/// Reserved carries the flag as lowercase text, so true goes out as "true" and false as
		/// "false", not "True" or "False".
		/// </summary>
		public RecallMessageRequest2(long requestId, long chatroomId, long msgId, long sentTime, bool isheavyMessage)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.RecallMessageRequest;
			Message = RecallMessageRequest.CreateBuilder().SetRequestId(requestId)
										.SetChatroomId(chatroomId)
										.SetMsgId(msgId)
										.SetSentTime(sentTime)
										.SetReserved(isheavyMessage.ToString().ToLower())
										.Build();
		}
	}

	internal class RecallMessageReply2 : ResponsePacket<RecallMessageReply>, IReply, IStreamSerializable
	{
		public RecallMessageReply2()
		{
			MessageCode = (byte)MessageKind.RecallMessageReply;
		}
	}
	#endregion

	#region RemoveMember
	internal class RemoveMembersRequest : RequestPacket<RemoveMemberRequest>, IRequest, IStreamSerializable
	{
		public RemoveMembersRequest(long requestId, long chatroomId, IEnumerable<long> removingMembers)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.RemoveMemberRequest;
			// Every id in removingMembers is added in order, duplicates included. An empty
			// sequence sends a request with no members.
			Message = RemoveMemberRequest.CreateBuilder().SetRequestId(requestId)
										.SetChatroomId(chatroomId)
										.AddRangeRemovingMembers(removingMembers)
										.Build();
		}
	}

	internal class RemoveMembersReply : ResponsePacket<RemoveMemberReply>, IReply, IStreamSerializable
	{
		public RemoveMembersReply()
		{
			MessageCode = (byte)MessageKind.RemoveMemberReply;
		}
	}

	#endregion

	#region ServerEcho

	internal class ServerEchoRequest : RequestPacket<ServerEcho>, IRequest, IStreamSerializable
	{
		public ServerEchoRequest(long requestId)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.ServerEcho;
			Message = ServerEcho.CreateBuilder().SetRequestId(requestId).Build();
		}
	}

	internal class ServerEchoReplyHolder : ResponsePacket<ServerEchoReply>, IReply, IStreamSerializable
	{
		public ServerEchoReplyHolder()
		{
			MessageCode = (byte)MessageKind.ServerEchoReply;
		}

		protected override ResponsePacket<ServerEchoReply> ReadPayload(Stream stream)
		{
			base.ReadPayload(stream);
			Message = ServerEchoReply.ParseFrom(PayloadBytes);
			AppLog.Error(string.Concat("[ServerEchoReply] ==============>=>=>=> Message"), Message.ToString());
			return this;
		}
	}
	#endregion

	#region TypingUpdated

	/// <summary>
	/// Wraps a typing update that has already been parsed, with no message type set.
	/// </summary>
	internal class TypingUpdatedPayload : ResponsePacket<TypingUpdated>, IRequest, IStreamSerializable
	{
		internal TypingUpdatedPayload(TypingUpdated gpb)
		{
			Message = gpb;
		}
	}

	#endregion

	#region UnsubscribeTypingStatusReply

	internal class UnsubscribeTypingStatusReplyHolder : ResponsePacket<UnsubscribeTypingStatusReply>, IReply, IStreamSerializable
	{
		public UnsubscribeTypingStatusReplyHolder()
		{
			MessageCode = (byte)MessageKind.UnsubscribeTypingStatusReply;
		}
	} 

	#endregion

	#region UnsubscribeTypingStatus

	internal class UnsubscribeTypingStatusRequest : RequestPacket<UnsubscribeTypingStatus>, IRequest, IStreamSerializable
	{
		public UnsubscribeTypingStatusRequest(long requestId, long chatroomId)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.UnsubscribeTypingStatus;
			Message = UnsubscribeTypingStatus.CreateBuilder().SetRequestId(requestId)
										.SetChatroomId(chatroomId)
										.Build();
		}
	} 

	#endregion

	#region SubscribeTypingStatus

	/// <summary>
	/// Subscribing uses types 32/33 and unsubscribing uses 34/35. Both are keyed only by chatroom.
	/// </summary>
	internal class SubscribeTypingStatusRequest : RequestPacket<SubscribeTypingStatus>, IRequest, IStreamSerializable
	{
        public SubscribeTypingStatusRequest(long requestId, long chatroomId)
			: base(requestId)
		{
			MessageCode = (byte)MessageKind.SubscribeTypingStatus;
            Message = SubscribeTypingStatus.CreateBuilder().SetRequestId(requestId)
										.SetChatroomId(chatroomId)
										.Build();
		}
	}

	internal class SubscribeTypingStatusReplyHolder : ResponsePacket<SubscribeTypingStatusReply>, IReply, IStreamSerializable
	{
		public SubscribeTypingStatusReplyHolder()
		{
			MessageCode = (byte)MessageKind.SubscribeTypingStatusReply;
		}
	} 

	#endregion


}
