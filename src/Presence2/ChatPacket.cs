/*
 * Builds the outgoing chat-send request and parses the server's answer to it. The request
 * constructor assembles one ChatRequest holding a single ChatMessageParam, with optional bot user,
 * reserved time and mentions. It may compress RTF text according to policy, picks or generates the
 * message id, and then sends the body encrypted for SECURE chatrooms or as plain text otherwise.
 * The reply packet lets the base class read the stream first, then parses the resulting
 * PayloadBytes as a ChatReply.
 */
namespace Presence2
{
	internal class ChatRequestPacket : RequestPacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatRequest>, IRequest, IStreamSerializable
	{
		/// <summary>
		/// Holds the message id actually written into the request: the caller's value, or a freshly
		/// generated one when -1 was passed.
		/// </summary>
		internal long MessageId;

        [System.Security.Permissions.EnvironmentPermission(System.Security.Permissions.SecurityAction.LinkDemand, Unrestricted = true)]
		public ChatRequestPacket(long requestId, long chatroomId, global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType msgType, string message, long messageId, long botUserId, long reservedTime, global::System.Collections.Generic.List<long> mentionedUserIds = null) : base(requestId)
		{
			MessageCode = (byte)MessageKind.ChatRequest;
			global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatRequest.Builder builder = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatRequest.CreateBuilder();
			builder.SetRequestId(requestId).SetChatroomId(chatroomId);
			// Zero means "no bot", so the field is left unset rather than sent as 0.
			if (botUserId != 0L)
			{
				builder.SetBotUserId(botUserId);
			}
			global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatMessageParam.Builder paramBuilder = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatMessageParam.CreateBuilder();
			// A zero reserved time leaves the field unset; a null or empty mention list adds no
			// mention ids.
			if (reservedTime != 0L)
			{
				paramBuilder.SetReservedTime(reservedTime);
			}

			if (mentionedUserIds != null && mentionedUserIds.Count > 0)
			{
				paramBuilder.AddRangeMentionedUserIds(mentionedUserIds);
			}
			// Only RTF messages are rewritten, and only while the policy flag is on. The text goes
			// through GetOriginalMsg, is zipped, and is prefixed with a string read from
			// resources.
			if (msgType == global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.MsgType.RTF)
			{
				if (global::evlaVo.Messenger.SquareApi.InfoStore.PolicyStore.UseCompressedMessage)
				{
					message = StringResources.ReadPrefixedString(159822) + global::evlaVo.Messenger.SquareApi.Util.ZipHelper.ZipText(global::evlaVo.Messenger.Utility.Helper.StringRegex.RegexHelper.GetOriginalMsg(message));
				}
			}

			// -1 is the sentinel for "generate an id"; any other value, including 0, is used as
			// given.
			if (messageId == -1)
			{
				MessageId = global::evlaVo.Messenger.SquareApi.Util.UniqueId.Value;
			}
			else
			{
				MessageId = messageId;
			}
			paramBuilder.SetMsgType(msgType).SetMsgId(MessageId);
			// Compression has already happened above, so a secure RTF message encrypts the
			// compressed form, not the original text.
			if (global::evlaVo.Messenger.SquareApi.InfoStore.ChatroomStore.GetChatroomType(chatroomId) == global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatType.SECURE)
			{
				byte[] encrypted = SecureFrameworkInterop.GetEncryptedMessageBytes(chatroomId, message);
				global::Google.ProtocolBuffers.ByteString secureMessage = global::Google.ProtocolBuffers.ByteString.CopyFrom(encrypted);
				paramBuilder.SetSecureChatMsg(secureMessage);
			}
			else
			{
				paramBuilder.SetChatMsg(message);
			}
			builder.AddChatMessageParams(paramBuilder);
			Message = builder.BuildParsed();
		}
	}

	internal class ChatReplyPacket : ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatReply>, IReply, IStreamSerializable
	{
		public ChatReplyPacket()
		{
			MessageCode = (byte)MessageKind.ChatReply;
		}

		protected override ResponsePacket<global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatReply> ReadPayload(global::System.IO.Stream stream)
		{
			// The base call reads from the stream, and the parse below uses PayloadBytes
			// afterwards, so this order must be kept.
			base.ReadPayload(stream);
			Message = global::evlaVo.Messenger.SquareApi.TcpMessage.Gpb.ChatReply.ParseFrom(PayloadBytes);
			return this;
		}
	}

}
