/*
 * Builds the protobuf channel-auth request for the TCP channel. The constructor fills the message
 * from the registration and token stores, and payload encryption is overridden.
 */
using Google.ProtocolBuffers;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.SquareApi.InfoStore;

namespace Presence2 {
	internal class ChannelAuthRequestPacket : RequestPacket<ChannelAuthRequest>, IRequest, IStreamSerializable {
		public ChannelAuthRequestPacket(long uid) : base(uid) {
			base.MessageCode = (byte)MessageKind.ChannelAuthRequest;
			// The request id is the same uid passed to the base constructor. Build() fixes the
			// message here, so store values that change later are not picked up.
			base.Message = ChannelAuthRequest.CreateBuilder().SetRequestId(uid).SetUserId(RegistrationInfoStore.SelfUserID).SetDeviceId(RegistrationInfoStore.DeviceID).SetAppId(StringResources.ReadPrefixedString(161980)).SetAccessToken(TokenStore.AccessToken).Build();
		}
		/// <summary>
		/// The payload is encrypted with the channel-auth key here instead of the general one.
		/// </summary>
		protected override byte[] EncryptPayload(byte[] message) {
			return SecureFrameworkInterop.EncryptWithChannelAuthKey(message);
		}
	}
}
