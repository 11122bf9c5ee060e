namespace SquareApi.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Properties;
    using Presence2;
    using Xunit;

    // Log-on, log-off and the chat channel's reconnect through SquareApiManager.Instance, against
    // the stand-in server of stubs/SquareServer run as a separate process by the fixture.
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class LogonTests : IClassFixture<LogonTests.StandIn>, IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        private readonly StandIn server;

        public LogonTests(StandIn server)
        {
            this.server = server;
            // A token kept from an earlier log-on of this process would spare the next one the
            // password check (IssueToken asks only when TokenStore needs a token).
            TokenStore.Clear();
        }

        public void Dispose()
        {
            if (SquareApiManager.CurrentState != ConnectionStage.Idle)
            {
                LogOff();
            }
            TokenStore.Clear();
            // Log-off cancels the log-on's token, after which no ack is written; the other tests
            // of the collection start from a token as a new process has it.
            Api.CancellationSource = new CancellationTokenSource();
        }

        private static SquareApiManager Api
        {
            get { return SquareApiManager.Instance; }
        }

        // LogOn as the example calls it; returns the LogonDone arguments.
        private LogonEventHandlerArgs LogOn(string password)
        {
            LogonEventHandlerArgs done = null;
            var signal = new ManualResetEventSlim();
            LogonDoneEventHandler handler = (sender, e) => { done = e; signal.Set(); };
            Api.LogonDone += handler;
            try
            {
                Api.LogOn(server.Email, password, server.Email, "PC", "en", string.Empty, string.Empty);
                Assert.True(signal.Wait(Wait), "no LogonDone");
                return done;
            }
            finally
            {
                Api.LogonDone -= handler;
            }
        }

        // LogOff; true once LogoffDone came and the local database is released.
        private static bool LogOff()
        {
            var signal = new ManualResetEventSlim();
            LogoffDoneEventHandler handler = (sender, e) => signal.Set();
            Api.LogoffDone += handler;
            try
            {
                Api.LogOff();
                if (!signal.Wait(Wait))
                {
                    return false;
                }
                for (int i = 0; i < 100 && SqliteDatabase.SqliteRunner.IsOpen; i++)
                {
                    Thread.Sleep(50);
                }
                return !SqliteDatabase.SqliteRunner.IsOpen;
            }
            finally
            {
                Api.LogoffDone -= handler;
            }
        }

        [Fact]
        public void LogOnConnectsWithTheServersProfileAndLogOffReleasesTheDatabase()
        {
            LogonEventHandlerArgs logon = LogOn(StandIn.Password);

            Assert.True(logon.Success, "LogonDone failed: " + logon.AuthResult);
            Assert.Equal(ConnectionStage.Connected, SquareApiManager.CurrentState);
            Assert.Equal(StandIn.DisplayName, Api.SelfContact.DisplayName);
            Assert.True(SqliteDatabase.SqliteRunner.IsOpen);

            Assert.True(LogOff(), "no LogoffDone or the database stayed open");
            Assert.Equal(ConnectionStage.Idle, SquareApiManager.CurrentState);
        }

        [Fact]
        public void WrongPasswordFailsLogOnWithInvalidGrant()
        {
            LogonEventHandlerArgs logon = LogOn("not-" + StandIn.Password);

            Assert.False(logon.Success);
            Assert.Equal(AuthResultCode.INVALID_GRANT, logon.AuthResult);
            Assert.Equal(ConnectionStage.Idle, SquareApiManager.CurrentState);
        }

        // The library notices a silent channel by its idle timer (TcpChannelIdleTimerInterval,
        // shortened by the fixture) and, once the echo interval of the policy has passed, lets
        // LogonManager.Reconnect authenticate a new channel.
        [Fact]
        public void ChannelDroppedByTheServerIsReconnected()
        {
            ReconnectDoneEventArgs reconnect = null;
            var signal = new ManualResetEventSlim();
            SquareApiManager.ReconnectDoneEventHandler handler = (sender, e) => { reconnect = e; signal.Set(); };
            Api.ReconnectDone += handler;
            try
            {
                string closed = "TCP closed " + server.Login, authenticated = "TCP channel auth " + server.Login + " device ";
                string acked = server.Login + " <- " + MessageKind.ForwardUnreadMessageReply;
                int closes = server.Count(closed), auths = server.Count(authenticated), acks = server.Count(acked);
                Assert.True(LogOn(StandIn.Password).Success);
                // The log-on's last write on the channel, the ack of the unread page, is through.
                Assert.True(server.WaitFor(acked, acks + 1), "no unread ack");

                server.Drop();
                ServerConnection.ServerEchoInterval = 1;

                Assert.True(signal.Wait(Wait), "no ReconnectDone");
                Assert.True(reconnect.Success);
                Assert.True(server.WaitFor(closed, closes + 1), "the server did not drop the channel");
                Assert.True(server.WaitFor(authenticated, auths + 2), "no second channel auth");
            }
            finally
            {
                Api.ReconnectDone -= handler;
                ServerConnection.ServerEchoInterval = PolicyStore.ServerEchoInverval;
            }
        }

        // The stand-in server with one user of a login of its own, the directory setting pointed at
        // it and its certificate trusted for the test run; at the end the server is stopped and what
        // the log-ons left on disk (local database, settings files) is removed.
        public sealed class StandIn : IDisposable
        {
            internal const string Password = "secret";
            internal const string DisplayName = "Tess Tester";

            private readonly Process process;
            private readonly string savedDirectory = Settings.Default.GldServer_Product;
            private readonly FieldInfo idleInterval = typeof(ServerConnection).GetField("tcpChannelIdleTimerInterval", BindingFlags.NonPublic | BindingFlags.Static);
            private readonly object savedIdleInterval;
            private readonly string certificate;
            private readonly string trusted;
            private readonly List<string> lines = new List<string>();

            public StandIn()
            {
                Login = "logon" + Guid.NewGuid().ToString("N").Substring(0, 12);
                var ready = new ManualResetEventSlim();
                process = new Process
                {
                    StartInfo = new ProcessStartInfo("mono", "\"" + ServerPath() + "\" --port 0 --user \"" + Email + ":" + Password + ":" + DisplayName + "\"")
                    {
                        UseShellExecute = false,
                        RedirectStandardInput = true,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true
                    }
                };
                // Both outputs are read to the end, so the server never blocks on a full pipe.
                process.OutputDataReceived += (sender, e) =>
                {
                    lock (lines)
                    {
                        if (e.Data != null)
                        {
                            lines.Add(e.Data);
                        }
                    }
                    if (e.Data != null && e.Data.StartsWith("Ready.", StringComparison.Ordinal))
                    {
                        ready.Set();
                    }
                };
                process.ErrorDataReceived += (sender, e) => { lock (lines) { if (e.Data != null) lines.Add(e.Data); } };
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                if (!ready.Wait(TimeSpan.FromSeconds(30)))
                {
                    Dispose();
                    throw new InvalidOperationException("the stand-in server did not start: " + string.Join("\n", lines));
                }
                // The directory address is read from the settings when the server target is set.
                Settings.Default.GldServer_Product = Value("Directory (GLD): ");
                ServerInfoStore.ServerTarget = ServerTarget.Product;
                certificate = Value("Certificate: ");
                trusted = Trust(certificate);
                // The idle timer's 60 s (TcpChannelIdleTimerInterval, read once into a readonly
                // field) would outlast the test: 1 s, set before any channel starts the timer.
                savedIdleInterval = idleInterval.GetValue(null);
                idleInterval.SetValue(null, 1000);
            }

            internal string Login { get; }

            internal string Email
            {
                get { return Login + "@corp.example"; }
            }

            // Makes the server end the user's chat connection (see the server's usage).
            internal void Drop()
            {
                process.StandardInput.WriteLine("drop " + Login);
                process.StandardInput.Flush();
            }

            // Gives the server a command about this user (see the server's usage): "reset", "echo" ...;
            // the words after the login follow it.
            internal void Tell(string command, string rest = "")
            {
                process.StandardInput.WriteLine(command + " " + Login + " " + rest);
                process.StandardInput.Flush();
            }

            // Adds a user to the running server (see the server's usage): EMAIL:PASSWORD:NAME, no spaces.
            internal void AddUser(string spec)
            {
                process.StandardInput.WriteLine("user " + spec);
                process.StandardInput.Flush();
                if (!WaitFor("Added user " + spec))
                {
                    throw new InvalidOperationException("the stand-in server did not add the user " + spec);
                }
            }

            // Waits up to 10 s for the server's output to have that many lines with the text.
            internal bool WaitFor(string text, int count = 1)
            {
                for (int i = 0; i < 200 && Count(text) < count; i++)
                {
                    Thread.Sleep(50);
                }
                return Count(text) >= count;
            }

            internal int Count(string text)
            {
                lock (lines)
                {
                    return lines.Count(l => l.Contains(text));
                }
            }

            public void Dispose()
            {
                try
                {
                    if (!process.HasExited)
                    {
                        process.Kill();
                        process.WaitForExit(5000);
                    }
                }
                catch (InvalidOperationException)
                {
                }
                process.Dispose();
                if (savedIdleInterval != null)
                {
                    idleInterval.SetValue(null, savedIdleInterval);
                }
                Settings.Default.GldServer_Product = savedDirectory;
                ServerInfoStore.ServerTarget = ServerTarget.Product;
                foreach (string file in new[] { trusted, certificate }.Where(f => f != null && File.Exists(f)))
                {
                    File.Delete(file);
                }
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                string database = Path.Combine(appData, "evlaVo", Login);
                if (Directory.Exists(database))
                {
                    Directory.Delete(database, true);
                }
                // SettingManager's files are named after the user id: "<email>.ini" and the like.
                string settings = Path.Combine(appData, "\\toast\\Configurations");
                if (Directory.Exists(settings))
                {
                    foreach (string file in Directory.GetFiles(settings, Email + ".*", SearchOption.AllDirectories))
                    {
                        File.Delete(file);
                    }
                }
            }

            private string Value(string prefix)
            {
                lock (lines)
                {
                    return lines.First(l => l.StartsWith(prefix, StringComparison.Ordinal)).Substring(prefix.Length).Trim();
                }
            }

            // The server is built beside the tests (ProjectReference) in the same configuration:
            // tests/SquareApi.Tests/bin/CONFIG/TFM -> stubs/SquareServer/bin/CONFIG/TFM.
            private static string ServerPath()
            {
                var framework = new DirectoryInfo(Path.GetDirectoryName(typeof(StandIn).Assembly.Location));
                DirectoryInfo configuration = framework.Parent;
                string root = configuration.Parent.Parent.Parent.Parent.FullName;
                return Path.Combine(root, "stubs", "SquareServer", "bin", configuration.Name, framework.Name, "SquareServer.exe");
            }

            // Mono's TLS layer trusts the certificates in the user's Mono trust folder, each filed
            // under the OpenSSL hash of its subject (as the example does); null: it was there already.
            private static string Trust(string pem)
            {
                var start = new ProcessStartInfo("openssl", "x509 -hash -noout -in \"" + pem + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                string hash;
                using (Process openssl = Process.Start(start))
                {
                    hash = openssl.StandardOutput.ReadToEnd().Trim();
                    openssl.WaitForExit();
                }
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "new-certs", "Trust");
                Directory.CreateDirectory(folder);
                byte[] content = File.ReadAllBytes(pem);
                for (int n = 0; ; n++)
                {
                    string path = Path.Combine(folder, hash + "." + n);
                    if (!File.Exists(path))
                    {
                        File.WriteAllBytes(path, content);
                        return path;
                    }
                    if (File.ReadAllBytes(path).SequenceEqual(content))
                    {
                        return null;
                    }
                }
            }
        }
    }
}
