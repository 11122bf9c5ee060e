// LogonManager: runs the log-on sequence (LogonContext) and reconnects a lost chat channel.
namespace evlaVo.Messenger.SquareApi
{
    using System;
    using System.Threading;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility;
    using evlaVo.Messenger.Utility.Helper.Pattern;
    using evlaVo.Messenger.Utility.Log;
    using Presence2;

    public partial class SquareApiManager : SingletonLazy<SquareApiManager>, IDisposable
    {
        private static class LogonManager
        {
            // Reconnect attempts in a row before the client gives up and reports the disconnection.
            private const int MaxRetryCount = 3;
            private const int RetryDelayMilliseconds = 1000;

            private static int retryCount;
            private static int reconnecting;

            internal static void ResetRetryCount()
            {
                Interlocked.Exchange(ref retryCount, 0);
            }

            // One log-on with what LogOn stored in SystemInfoStore: the database lives in the
            // login's folder and is named and keyed by the EP user id (LogOn's database id). The
            // server probe is skipped when a CPaaS ProbeState already found the servers.
            internal static bool LogonAsync()
            {
                LogonContext context = new LogonContext
                {
                    Manager = Instance,
                    SettingValue = SystemInfoStore.LoginID,
                    Password = SystemInfoStore.EpUserID,
                    IsEnabled = ApplicationConfigFlag.LoginMode == LoginMode.CPaaS
                                && !string.IsNullOrEmpty(ServerInfoStore.PrimaryAppProxyServer)
                };
                bool success = context.Logon();
                if (success)
                {
                    ResetRetryCount();
                }
                return success;
            }

            // Closes the dead channel and authenticates a new one, up to MaxRetryCount times in a
            // row. ReconnectDone reports the outcome; when every try failed the client is
            // disconnected. The echo that found the channel gone marked the network down (and
            // reported the disconnection): a new channel clears both, as LogOn does.
            internal static void Reconnect()
            {
                if (Interlocked.CompareExchange(ref reconnecting, 1, 0) != 0)
                {
                    return;
                }
                SquareApiManager manager = Instance;
                bool success = false;
                try
                {
                    while (!success && !manager.CurrentToken.IsCancellationRequested
                           && Interlocked.Increment(ref retryCount) <= MaxRetryCount)
                    {
                        AppLog.Info("Reconnect the chat channel, try {0}", retryCount);
                        try
                        {
                            ServerConnection.Disconnect(true);
                            AuthResultCode authResult;
                            string authResultMessage;
                            success = manager.ChannelAuthRequest(true, out authResult, out authResultMessage);
                        }
                        catch (Exception ex)
                        {
                            AppLog.Error(ex.ToString());
                        }
                        if (!success)
                        {
                            Thread.Sleep(RetryDelayMilliseconds);
                        }
                    }
                    if (success)
                    {
                        ServerConnection.NetworkDown = false;
                        manager.isDisconnecting = false;
                        ResetRetryCount();
                        manager.GetAllUnreadMessage(false);
                    }
                    manager.RaiseReconnectDone(success);
                    if (!success && !manager.CurrentToken.IsCancellationRequested)
                    {
                        ResetRetryCount();
                        manager.Disconnect(DisconnectCause.NETWORK_DISCONNECT);
                    }
                }
                finally
                {
                    Interlocked.Exchange(ref reconnecting, 0);
                }
            }
        }
    }
}
