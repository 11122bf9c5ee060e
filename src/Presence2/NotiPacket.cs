/*
 * Handles server-pushed notifications about arriving online messages and unread-message updates,
 * together with the client's acknowledgements. Incoming notifications derive from ResponsePacket
 * but are marked IRequest, and they wrap a protobuf message that has already been parsed. The
 * acknowledgements derive from RequestPacket, are marked IReply, and are built from the request
 * id. The unread acknowledgement can also carry a pagination key.
 */
namespace Presence2
{
	/// <summary>
	/// 메세지도착 통보 패킷, via protobuf
	/// </summary>
	internal class ForwardOnlineMessagePacket : ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessage>, IRequest, IStreamSerializable
	{
		internal ForwardOnlineMessagePacket(global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessage forwardOnlineMessage)
		{
			MessageCode = (byte)MessageKind.ForwardOnlineMessage;
			Message = forwardOnlineMessage;
		}
	}
		
	/// <summary>
	/// 메세지도착 통보 응답 패킷, via protobuf
	/// </summary>
	internal class ForwardOnlineMessageReplyPacket : RequestPacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessageReply>, IReply, IStreamSerializable
	{
		/// <summary>
		/// Echoes the request id and names the chatroom whose message was received.
		/// </summary>
		internal ForwardOnlineMessageReplyPacket(long requestId, long chatroomId) : base(requestId)
		{
			MessageCode = (byte)MessageKind.ForwardOnlineMessageReply;
			Message = (global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardOnlineMessageReply.CreateBuilder().SetRequestId(requestId).SetChatroomId(chatroomId)).Build();
		}
	}
		
	/// <summary>
	/// 최근 메세지 Update 요청 패킷, via protobuf
	/// </summary>
	internal class ForwardUnreadMessagePacket : ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardUnreadMessage>, IRequest, IStreamSerializable
	{
		internal ForwardUnreadMessagePacket(global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardUnreadMessage forwardUnreadMessage)
		{
			MessageCode = (byte)MessageKind.ForwardUnreadMessage;
			Message = forwardUnreadMessage;
		}
	}
		
	/// <summary>
	/// 최근 메세지 Update 요청 응답 패킷, via protobuf
	/// </summary>
	internal class ForwardUnreadMessageReplyPacket : RequestPacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardUnreadMessageReply>, IReply, IStreamSerializable
	{
		/// <summary>
		/// Answers an unread-message update with its request id and, when present, a key for
		/// fetching the next page.
		/// </summary>
		internal ForwardUnreadMessageReplyPacket(long requestId, string nextPaginationKey) : base(requestId)
		{
			MessageCode = (byte)MessageKind.ForwardUnreadMessageReply;
			global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardUnreadMessageReply.Builder builder = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ForwardUnreadMessageReply.CreateBuilder();
			builder = builder.SetRequestId(requestId);
			// A null or empty key leaves the field unset instead of sending an empty string.
			if (!string.IsNullOrEmpty(nextPaginationKey))
			{
				builder = builder.SetNextPaginationKey(nextPaginationKey);
			}
			Message = builder.Build();
		}
	}

}
