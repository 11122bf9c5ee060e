/*
 * Wraps a received ClientEcho or ConnectionReset message in a packet carrying its MessageKind
 * code, and builds the client's echo reply. That reply carries only the request id. As with
 * notifications, the server-sent packets derive from ResponsePacket and are marked IRequest, while
 * the reply derives from RequestPacket.
 */
namespace Presence2
{

		
	/// <summary>
	/// Client Echo Packet
	/// </summary>
	internal class ClientEchoPacket : ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ClientEcho>, IRequest, IStreamSerializable
	{
		internal ClientEchoPacket(global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ClientEcho clientEcho)
		{
			MessageCode = (byte)MessageKind.ClientEcho;
			Message = clientEcho;
		}
	}

		
	/// <summary>
	/// Client Echo Reply Packet
	/// </summary>
	internal class ClientEchoReplyPacket : RequestPacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ClientEchoReply>, IReply, IStreamSerializable
	{
		internal ClientEchoReplyPacket(long requestId) : base(requestId)
		{
			MessageCode = (byte)MessageKind.ClientEchoReply;
			Message = (global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ClientEchoReply.CreateBuilder().SetRequestId(requestId)).Build();
		}
	}
		
	/// <summary>
	/// ConnectionReset Packet
	/// </summary>
	internal class ConnectionResetPacket : ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ConnectionReset>, IRequest, IStreamSerializable
	{
		internal ConnectionResetPacket(global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ConnectionReset connectionReset)
		{
			MessageCode = (byte)MessageKind.ConnectionReset;
			Message = connectionReset;
		}
	}

}
