/*
 * Request and reply packets for creating, destroying and ending chatrooms over protobuf. Each
 * request constructor sets its MessageKind code and fills a builder that starts with the request
 * id, then stores the built message in Message. Each reply class leaves Message unset until
 * ReadPayload runs. ReadPayload calls the base reader first and then parses PayloadBytes into the
 * matching reply type.
 */
namespace Presence2
{
	/// <summary>
	/// 대화방 개설 요청 패킷, via protobuf
	/// </summary>
	internal class CreateChatroomRequestPacket : RequestPacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomRequest>, IRequest, IStreamSerializable
	{
		/// <summary>
		/// Which fields are sent depends on chatType. MONOLOGUE sends no receivers. SINGLE and
		/// BROADCAST_SINGLE send receivers only. Every other type sends receivers plus whichever of
		/// title, nickname and profile URL are non-empty. Example: GROUP with title "" and nickname
		/// "x" sends receivers and the nickname only.
		/// </summary>
		public CreateChatroomRequestPacket(long requestId, global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType chatType, global::System.Collections.Generic.IEnumerable<long> receivingUserIds, string title, string nickname, string profileUrl, bool noRetransmit, long botUserId) : base(requestId)
		{
			MessageCode = (byte)MessageKind.CreateChatroomRequest;
			global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomRequest.Builder builder = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomRequest.CreateBuilder();
			builder.SetRequestId(requestId).SetChatType(chatType);
			// A nonzero bot id is added as the single entry of the repeated bot list; zero adds
			// nothing.
			if (botUserId != 0L)
			{
				builder.AddBotUserIds(botUserId);
			}
			if (chatType != global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.MONOLOGUE)
			{
				builder.AddRangeReceivers(receivingUserIds);
				if (chatType != global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.SINGLE && chatType != global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.BROADCAST_SINGLE)
				{
					if (!string.IsNullOrEmpty(title))
					{
						builder.SetChatroomTitle(title);
					}
					if (!string.IsNullOrEmpty(nickname))
					{
						builder.SetChatroomNickname(nickname);
					}
					if (!string.IsNullOrEmpty(profileUrl))
					{
						builder.SetChatroomProfileUrl(profileUrl);
					}
				}
			}
			Message = builder.Build();
		}

		/// <summary>
		/// Open 대화방 개설
		/// </summary>
		public CreateChatroomRequestPacket(long requestId, global::System.Collections.Generic.IEnumerable<long> receivingUserIds, int reserved, string title, string description) : base(requestId)
		{
			MessageCode = (byte)MessageKind.CreateChatroomRequest;
			global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomRequest.Builder builder = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomRequest.CreateBuilder();
			builder.SetRequestId(requestId).SetChatType(global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.OPEN);
			// A null or empty receiver sequence sends no receivers. Count enumerates the sequence
			// once here, and AddRangeReceivers enumerates it again.
			if (receivingUserIds != null && global::System.Linq.Enumerable.Count<long>(receivingUserIds) > 0)
			{
				builder.AddRangeReceivers(receivingUserIds);
			}
			if (!string.IsNullOrEmpty(title))
			{
				builder.SetChatroomTitle(title);
			}
			// An OpenChatParam is always attached. When the description is null or empty it is
			// attached with no description set.
			global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.OpenChatParam.Builder paramBuilder = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.OpenChatParam.CreateBuilder();
			if (!string.IsNullOrEmpty(description))
			{
				paramBuilder.SetDescription(description);
			}
			global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.OpenChatParam openChatParams = paramBuilder.Build();
			builder.SetOpenChatParam(openChatParams);
			Message = builder.Build();
		}

		/// <summary>
		/// Creates a GROUP chatroom tied to a vchat channel. Receivers and the channel id are set
		/// unconditionally, in the same builder chain as the type.
		/// </summary>
		public CreateChatroomRequestPacket(long requestId, global::System.Collections.Generic.IEnumerable<long> receivingUserIds, long botUserId, string vchatChannelId) : base(requestId)
		{
			MessageCode = (byte)MessageKind.CreateChatroomRequest;
			global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomRequest.Builder builder = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomRequest.CreateBuilder().SetRequestId(requestId).SetChatType(global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.GROUP).AddRangeReceivers(receivingUserIds).SetVchatChannelId(vchatChannelId);
			if (botUserId != 0L)
			{
				builder.AddBotUserIds(botUserId);
			}
			Message = builder.Build();
		}
	}

	/// <summary>
	/// 대화방 개설 응답 패킷, via protobuf
	/// </summary>
	internal class CreateChatroomReplyPacket : ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomReply>, IReply, IStreamSerializable
	{
		/// <summary>
		/// Message stays null until ReadPayload parses the server's reply.
		/// </summary>
		public CreateChatroomReplyPacket()
		{
			MessageCode = (byte)MessageKind.CreateChatroomReply;
			Message = null;
		}

		protected override ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomReply> ReadPayload(global::System.IO.Stream stream)
		{
			base.ReadPayload(stream);
			Message = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.CreateChatroomReply.ParseFrom(PayloadBytes);
			return this;
		}
	}

		
	/// <summary>
	/// 대화방 종료 요청 패킷, via protobuf
	/// </summary>
	internal class DestroyChatroomRequestPacket : RequestPacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DestroyChatroomRequest>, IRequest, IStreamSerializable
	{
		/// <summary>
		/// The device id and the user id are read from RegistrationInfoStore when the packet is
		/// constructed, not when it is sent.
		/// </summary>
		public DestroyChatroomRequestPacket(long requestId, long chatroomId) : base(requestId)
		{
			MessageCode = (byte)MessageKind.DestroyChatroomRequest;
			Message = (global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DestroyChatroomRequest.CreateBuilder().SetRequestId(requestId).SetChatroomId(chatroomId).SetDeviceId(global::evlaVo.Messenger.SquareApi.InfoStore.RegistrationInfoStore.DeviceID).SetUserId(global::evlaVo.Messenger.SquareApi.InfoStore.RegistrationInfoStore.SelfUserID)).Build();
		}
	}
		
	/// <summary>
	/// 대화방 종료 응답 패킷, via protobuf
	/// </summary>
	internal class DestroyChatroomReplyPacket : ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DestroyChatroomReply>, IReply, IStreamSerializable
	{
		public DestroyChatroomReplyPacket()
		{
			MessageCode = (byte)MessageKind.DestroyChatroomReply;
		}

		protected override ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DestroyChatroomReply> ReadPayload(global::System.IO.Stream stream)
		{
			base.ReadPayload(stream);
			Message = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.DestroyChatroomReply.ParseFrom(PayloadBytes);
			return this;
		}
	}

		
	/// <summary>
	/// 대화 중단 요청 패킷, via protobuf
	/// </summary>
	internal class EndChatRequestPacket : RequestPacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatRequest>, IRequest, IStreamSerializable
	{
		/// <summary>
		/// Each entry is rebuilt with only ChatroomId and SecureKeyLost, so any other fields on the
		/// given entries are not sent. An empty list yields a request with no entries, and a null
		/// list throws in the foreach.
		/// </summary>
		public EndChatRequestPacket(long requestId, global::System.Collections.Generic.IList<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatEntry> entryList) : base(requestId)
		{
			MessageCode = (byte)MessageKind.EndChatRequest;
			global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatRequest.Builder builder = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatRequest.CreateBuilder();
			builder.SetRequestId(requestId);
			foreach (global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatEntry item in entryList)
			{
				builder.AddEndChatEntries(global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatEntry.CreateBuilder().SetChatroomId(item.ChatroomId).SetSecureKeyLost(item.SecureKeyLost));
			}
			Message = builder.Build();
		}

		/// <summary>
		/// Single-chatroom form: it produces the same message as the list overload given one entry
		/// with these two values.
		/// </summary>
		public EndChatRequestPacket(long requestId, long chatroomId, bool secureKeyLost) : base(requestId)
		{
			MessageCode = (byte)MessageKind.EndChatRequest;
			global::System.Collections.Generic.List<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatEntry> entries = new global::System.Collections.Generic.List<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatEntry>();
			global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatEntry entry = (global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatEntry.CreateBuilder().SetChatroomId(chatroomId).SetSecureKeyLost(secureKeyLost)).Build();
			entries.Add(entry);
			Message = (global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatRequest.CreateBuilder().SetRequestId(requestId).AddRangeEndChatEntries(entries)).Build();
		}
	}
	internal class EndChatReplyPacket : ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatReply>, IReply, IStreamSerializable
	{
		public EndChatReplyPacket()
		{
			MessageCode = (byte)MessageKind.EndChatReply;
		}

		protected override ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatReply> ReadPayload(global::System.IO.Stream stream)
		{
			base.ReadPayload(stream);
			Message = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.EndChatReply.ParseFrom(PayloadBytes);
			return this;
		}
	}

}
