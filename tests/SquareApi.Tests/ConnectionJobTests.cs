namespace SquareApi.Tests
{
    using System;
    using System.Threading;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.Utility;
    using Presence2;
    using Xunit;
    using static LogonTests.StandIn;

    // The log-on jobs beyond the plain log-on (jobs 1, 2 and 4) through SquareApiManager.Instance,
    // against the stand-in server of the shared fixture: the probe on its own, a cancelled log-on,
    // the chat channel closed and opened again, its active flag, the idle and echo checks, a reset
    // pushed by the server, and log-off with the local clean-up after it.
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class ConnectionJobTests : LogOnPerTest
    {
        public ConnectionJobTests(LogonTests.StandIn server)
            : base(server)
        {
        }

        // ProbeState alone, as a CPaaS client calls it before LogOn: the directory lookup fills
        // ServerInfoStore, the policies PolicyStore, and both events come; a wrong password is
        // refused at the token step after the probe itself succeeded.
        [Fact]
        public void ProbeStateFindsTheServersAndPolicies()
        {
            LoginMode saved = ApplicationConfigFlag.LoginMode;
            int successes = 0;
            ProbeStateDoneEventHandlerArgs done = null;
            ProbeStateSuccessEventHandler success = (sender, e) => successes++;
            ProbeStateDoneEventHandler finished = (sender, e) => done = e;
            Api.ProbeStateSuccess += success;
            Api.ProbeStateDone += finished;
            ApplicationConfigFlag.LoginMode = LoginMode.CPaaS;
            try
            {
                PolicyStore.FeaturePolicy[FeaturePolicyCode.ServerEchoIntervalforPC] = string.Empty;
                AuthResultCode code;
                string message;

                Assert.True(Api.ProbeState(server.Email, Password, out code, out message));
                Assert.Equal(AuthResultCode.SUCCESS, code);
                Assert.Equal(1, successes);
                Assert.True(done.Succes);
                Assert.Equal("15", PolicyStore.FeaturePolicy[FeaturePolicyCode.ServerEchoIntervalforPC]);
                Assert.Equal(25, PolicyStore.MaximumVChatMemberCount);
                Assert.Equal(30, PolicyStore.MaximumAttachmentSize);
                Assert.Equal(50, PolicyStore.MaximumReservationMessageCount);
                Assert.Equal(1000, PolicyStore.ShortIntervalDownladAPI);
                Assert.Equal(100, PolicyStore.MaxRequestCountDownloadAPI);
                Assert.Equal(1, server.Count("Chat gateway (TLS): " + ServerInfoStore.PrimaryMessagingServer + ":" + ServerInfoStore.PrimaryMessagingServerPort));

                TokenStore.Clear();
                Assert.False(Api.ProbeState(server.Email, "not-" + Password, out code, out message));
                Assert.Equal(AuthResultCode.INVALID_GRANT, code);
                Assert.Equal(2, successes);
                Assert.False(done.Succes);
                Assert.Equal(AuthResultCode.INVALID_GRANT, done.AuthResult);
            }
            finally
            {
                ApplicationConfigFlag.LoginMode = saved;
                Api.ProbeStateSuccess -= success;
                Api.ProbeStateDone -= finished;
            }
        }

        // A log-on stopped at once ends with LogonDone(false), never opens a chat channel and
        // leaves the manager idle.
        [Fact]
        public void StoppedLogOnEndsWithoutAChannel()
        {
            string authenticated = "TCP channel auth " + server.Login + " device ";
            int auths = server.Count(authenticated);
            LogonEventHandlerArgs done = server.LogOn(Password, false, Api.StopPreviousLogonTask);

            Assert.False(done.Success);
            Assert.Equal(ConnectionStage.Idle, SquareApiManager.CurrentState);
            Assert.Equal(auths, server.Count(authenticated));
        }

        // DisconnectTcp closes the chat channel (the server sees it go); ConnectTcp authenticates
        // a new one and the session is Connected again; ChangeActiveConnection tells the server
        // the channel's active flag.
        [Fact]
        public void ChannelClosesOpensAgainAndReportsItsActiveFlag()
        {
            string closed = "TCP closed " + server.Login, authenticated = "TCP channel auth " + server.Login + " device ";
            string inactive = "TCP " + server.Login + " active False", active = "TCP " + server.Login + " active True";
            server.LogOn();
            int closes = server.Count(closed), auths = server.Count(authenticated), inactives = server.Count(inactive), actives = server.Count(active);

            Api.DisconnectTcp();
            Assert.Null(ServerConnection.SecureStream);
            Assert.True(server.WaitFor(closed, closes + 1), "the channel was not closed");

            Api.ConnectTcp();
            Assert.True(server.WaitFor(authenticated, auths + 1), "no new channel auth");
            // Connected, as a reconnect leaves it: only then is a later drop reconnected.
            Assert.True(Until(() => SquareApiManager.CurrentState == ConnectionStage.Connected), "not Connected");

            Api.ChangeActiveConnection(false);
            Assert.True(server.WaitFor(inactive, inactives + 1), "no inactive flag");
            Api.ChangeActiveConnection(true);
            Assert.True(server.WaitFor(active, actives + 1), "no active flag");
        }

        // A channel without traffic raises TcpChannelIdle (the fixture's idle interval is 1 s);
        // a ClientEcho the server pushes is answered with a ClientEchoReply of the same id, and so
        // is the second of two that come in one TLS record, which the socket no longer shows.
        [Fact]
        public void IdleChannelIsReportedAndClientEchoIsAnswered()
        {
            var idle = new ManualResetEventSlim();
            SquareApiManager.TcpChannelIdleEventHandler handler = (sender, e) => idle.Set();
            Api.TcpChannelIdle += handler;
            try
            {
                string answered = "TCP " + server.Login + " echo answered";
                int answers = server.Count(answered);
                server.LogOn();

                Assert.True(idle.Wait(TimeSpan.FromSeconds(10)), "no TcpChannelIdle");
                server.Command("echo " + server.Login, "Echoed ");
                Assert.True(server.WaitFor(answered, answers + 1), "the echo was not answered");
                server.Command("echo " + server.Login + " 2", "Echoed ");
                Assert.True(server.WaitFor(answered, answers + 2), "the second echo of one write was not answered");
            }
            finally
            {
                Api.TcpChannelIdle -= handler;
            }
        }

        // An idle healthy channel is checked by ServerEcho (4/5) once the echo interval has passed;
        // the server answers it, so the channel is kept: no reconnect, no second channel auth.
        [Fact]
        public void IdleHealthyChannelIsEchoedAndKept()
        {
            int reconnects = 0;
            SquareApiManager.ReconnectDoneEventHandler handler = (sender, e) => reconnects++;
            Api.ReconnectDone += handler;
            try
            {
                string echoed = "TCP " + server.Login + " <- " + MessageKind.ServerEcho, authenticated = "TCP channel auth " + server.Login + " device ";
                int echoes = server.Count(echoed), auths = server.Count(authenticated);
                server.LogOn();
                ServerConnection.ServerEchoInterval = 1;

                Assert.True(server.WaitFor(echoed, echoes + 3), "no ServerEcho");
                Assert.Equal(0, reconnects);
                Assert.Equal(auths + 1, server.Count(authenticated));
            }
            finally
            {
                Api.ReconnectDone -= handler;
                ServerConnection.ServerEchoInterval = PolicyStore.ServerEchoInverval;
            }
        }

        // A ConnectionReset pushed by the server disconnects the client with the server's cause.
        [Fact]
        public void ConnectionResetByTheServerDisconnectsWithItsCause()
        {
            DisconnectedEventHandlerArgs disconnected = null;
            var signal = new ManualResetEventSlim();
            DisconnectedEventHandler handler = (sender, e) => { disconnected = e; signal.Set(); };
            Api.Disconnected += handler;
            try
            {
                server.LogOn();

                server.Command("reset " + server.Login + " SHUTDOWN_BY_MIRROR_DEVICE", "Reset ");

                Assert.True(signal.Wait(Wait), "no Disconnected");
                Assert.Equal(DisconnectCause.SHUTDOWN_BY_MIRROR_DEVICE, disconnected.Cause);
            }
            finally
            {
                Api.Disconnected -= handler;
            }
        }

        // LogOff with deregistration raises LogoffInitiated and LogoffDone, has the server unbind the
        // device (RemoveDeviceRequest) and releases the database; ClearRepository then drops the
        // token and the rooms; Shutdown does nothing; Dispose cancels what is left.
        [Fact]
        public void LogOffThenClearRepositoryShutdownAndDispose()
        {
            server.LogOn();
            Assert.False(TokenStore.NeedIssueToken);
            string removed = "HTTP POST ap " + StringResources.ReadPrefixedString(73437) + " -> 200";
            int removals = server.Count(removed);
            int initiated = 0;
            LogoffInitEventhandler init = (sender, e) => initiated++;
            Api.LogoffInitiated += init;
            try
            {
                LogOff(true);
            }
            finally
            {
                Api.LogoffInitiated -= init;
            }
            Assert.Equal(1, initiated);
            Assert.True(server.WaitFor(removed, removals + 1), "the device was not unbound");
            Assert.Equal(ConnectionStage.Idle, SquareApiManager.CurrentState);
            Assert.False(SqliteDatabase.SqliteRunner.IsOpen);

            Api.ClearRepository();
            Assert.True(TokenStore.NeedIssueToken);
            Assert.Empty(Api.GetAllSession());

            Api.Shutdown();
            Api.Dispose();
            Assert.True(Api.CancellationToken.IsCancellationRequested);
            Assert.False(SqliteDatabase.SqliteRunner.IsOpen);
        }
    }
}
