// Owner of the chat gateway channel; opening it connects and authenticates as the log-on does.
namespace Presence2
{
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;

    internal class SocketManager : SingletonLazy<SocketManager>
    {
        private readonly GatewayChannel current = new GatewayChannel();

        private SocketManager()
        {
        }

        internal GatewayChannel GetCurrentClient()
        {
            return current;
        }

        internal class GatewayChannel
        {
            /// <summary>
            /// Does nothing while a channel is open; otherwise connects again with ChannelAuth and,
            /// as a reconnect leaves it, the session is Connected.
            /// </summary>
            internal void Open()
            {
                if (ServerConnection.SecureStream != null)
                {
                    return;
                }
                AuthResultCode result;
                string message;
                if (!SingletonLazy<SquareApiManager>.Instance.ChannelAuthRequest(true, out result, out message))
                {
                    AppLog.Info("Gateway channel not opened: {0} {1}", result, message);
                    return;
                }
                SquareApiManager.CurrentState = ConnectionStage.Connected;
            }
        }
    }
}
