/*
 * Two handlers for messages pushed by the server, each built from the incoming message and its
 * RequestId. In both, Prepare acknowledges the request id through AckSender, and SetPayload stores
 * the payload as the request message. The echo handler does nothing after that. The
 * connection-reset handler, in OnSent, records the disconnect cause and marks the network as down.
 */
using evlaVo.Messenger.SquareApi;
using evlaVo.Messenger.SquareApi.Entity;
using evlaVo.Messenger.SquareApi.Enumeration;
using evlaVo.Messenger.SquareApi.InfoStore;
using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;


namespace Presence2
{
    internal class ClientEchoHandler : MessageHandlerBase<ClientEchoPacket, ClientEchoReplyPacket>
    {
        internal ClientEchoHandler(ClientEcho echo) : base(echo.RequestId)
        {
            Request = new ClientEchoPacket(echo);

            // The reply packet is built with the same request id as the incoming echo.
            Reply = new ClientEchoReplyPacket(echo.RequestId);
        }

        public override void Prepare()
        {
            AckSender.Send(Id);
        }

        public override void OnSent()
        {

        }

        public override void SetPayload(Google.ProtocolBuffers.IMessageLite payload)
        {
            Request.Message = (ClientEcho)payload;
        }

        public override void OnFailed()
        {
        }
    }

    internal class ConnectionResetHandler : TcpNoReplyRequestBase<ConnectionResetPacket>
    {
        internal ConnectionResetHandler(ConnectionReset reset) : base(reset.RequestId)
        {
            Request = new ConnectionResetPacket(reset);
        }

        public override void Prepare()
        {
            AckSender.Send(Id);
        }

        public override void OnSent()
        {
            // The cause is read from Request.Message, so SetPayload must have stored the
            // ConnectionReset before OnSent runs. The cause is logged, kept on SquareApiManager,
            // and then NetworkDown is set.
            var disconnectCause = (DisconnectCause)Request.Message.Cause;

            AppLog.Info(StringResources.ReadPrefixedString(165284), disconnectCause);

            SingletonLazy<SquareApiManager>.Instance.DisconnectCause = disconnectCause;

            ServerConnection.NetworkDown = true;
        }

        public override void SetPayload(Google.ProtocolBuffers.IMessageLite payload)
        {
            Request.Message = (ConnectionReset)payload;
        }

        public override void OnFailed()
        {
        }
    }
}
