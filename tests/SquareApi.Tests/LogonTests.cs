namespace SquareApi.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Enumeration;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using evlaVo.Messenger.SquareApi.Properties;
    using Newtonsoft.Json.Linq;
    using Presence2;
    using Xunit;
    using static LogonTests.StandIn;

    // Log-on, log-off and the chat channel's reconnect through SquareApiManager.Instance, against
    // the stand-in server of stubs/SquareServer run as a separate process by the fixture, which
    // every class that logs on shares along with its helpers (LogOn, LogOff, Reset, Until).
    [Collection("SquareApi static stores")]
    [Trait("Needs", "SQLite.Interop")]
    public class LogonTests : LogOnPerTest
    {
        public LogonTests(StandIn server)
            : base(server)
        {
        }

        [Fact]
        public void LogOnConnectsWithTheServersProfileAndLogOffReleasesTheDatabase()
        {
            LogonEventHandlerArgs logon = server.LogOn();

            Assert.True(logon.Success, "LogonDone failed: " + logon.AuthResult);
            Assert.Equal(ConnectionStage.Connected, SquareApiManager.CurrentState);
            Assert.Equal(DisplayName, Api.SelfContact.DisplayName);
            Assert.True(SqliteDatabase.SqliteRunner.IsOpen);

            LogOff();
            Assert.Equal(ConnectionStage.Idle, SquareApiManager.CurrentState);
        }

        [Fact]
        public void WrongPasswordFailsLogOnWithInvalidGrant()
        {
            LogonEventHandlerArgs logon = server.LogOn("not-" + Password, false);

            Assert.False(logon.Success);
            Assert.Equal(AuthResultCode.INVALID_GRANT, logon.AuthResult);
            Assert.Equal(ConnectionStage.Idle, SquareApiManager.CurrentState);
        }

        // A token belongs to the login it was issued for: after the user's log-off, the peer's
        // log-on asks for a token of its own, with the peer's password.
        [Fact]
        public void LogOnAsAnotherUserAfterLogOffIssuesThatUsersToken()
        {
            server.LogOn();
            LogOff();

            Assert.Equal(AuthResultCode.INVALID_GRANT, server.LogOn("not-" + Password, false, email: server.PeerEmail).AuthResult);
            server.LogOn(email: server.PeerEmail);
            Assert.Equal("Peer Tester", Api.SelfContact.DisplayName);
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
                server.LogOn();
                // The log-on's last write on the channel, the ack of the unread page, is through.
                Assert.True(server.WaitFor(acked, acks + 1), "no unread ack");

                server.Command("drop " + server.Login, "Dropped ");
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

        // The stand-in with its user logged on once for a whole class; logged off at the end.
        public sealed class LoggedOn : StandIn
        {
            public LoggedOn()
            {
                try
                {
                    Reset();
                    LogOn();
                }
                catch
                {
                    Dispose();
                    throw;
                }
            }
        }

        // The stand-in server with two users of logins of their own and a room of both (the peer's:
        // its first member), the directory setting pointed at it and its certificate trusted for
        // the test run; at the end the server is stopped and what the log-ons left on disk (local
        // databases, settings files) is removed. Its static members are the tests' shared helpers.
        public class StandIn : IDisposable
        {
            internal const string Password = "secret";
            internal const string DisplayName = "Tess Tester";
            internal const long RoomId = 7;
            internal static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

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
                Peer = Login + "peer";
                Email = Login + "@corp.example";
                PeerEmail = Peer + "@corp.example";
                var ready = new ManualResetEventSlim();
                string args = string.Format("\"{0}\" --port 0 --user \"{1}:{3}:{4}\" --user \"{2}:{3}:Peer Tester\" --room {5}:{6},{7}",
                    Built("stubs", "SquareServer", "SquareServer.exe"), Email, PeerEmail, Password, DisplayName, RoomId, Peer, Login);
                process = new Process
                {
                    StartInfo = new ProcessStartInfo("mono", args)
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
                    Keep(e.Data);
                    if (e.Data != null && e.Data.StartsWith("Ready.", StringComparison.Ordinal))
                    {
                        ready.Set();
                    }
                };
                process.ErrorDataReceived += (sender, e) => Keep(e.Data);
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

            internal string Peer { get; }

            internal string Email { get; }

            internal string PeerEmail { get; }

            internal static SquareApiManager Api
            {
                get { return SquareApiManager.Instance; }
            }

            // LogOn of the server's user as the example calls it; returns the LogonDone arguments
            // once their Success is as expected. Meanwhile runs between the call and its end.
            // Another user of the server logs on with its email.
            internal LogonEventHandlerArgs LogOn(string password = Password, bool success = true, Action meanwhile = null, string email = null)
            {
                email = email ?? Email;
                LogonEventHandlerArgs done = null;
                var signal = new ManualResetEventSlim();
                LogonDoneEventHandler handler = (sender, e) => { done = e; signal.Set(); };
                Api.LogonDone += handler;
                try
                {
                    Api.LogOn(email, password, email, "PC", "en", string.Empty, string.Empty);
                    meanwhile?.Invoke();
                    Assert.True(signal.Wait(Wait), "no LogonDone");
                    Assert.True(done.Success == success, "LogonDone: " + done.AuthResult);
                    return done;
                }
                finally
                {
                    Api.LogonDone -= handler;
                }
            }

            // LogOff (with deregistration if asked): LogoffDone comes and the local database is released.
            internal static void LogOff(bool deregister = false)
            {
                var signal = new ManualResetEventSlim();
                LogoffDoneEventHandler handler = (sender, e) => signal.Set();
                Api.LogoffDone += handler;
                try
                {
                    Api.LogOff(false, deregister);
                    Assert.True(signal.Wait(Wait), "no LogoffDone");
                    Assert.True(Until(() => !SqliteDatabase.SqliteRunner.IsOpen), "the database stayed open");
                }
                finally
                {
                    Api.LogoffDone -= handler;
                }
            }

            // Before and after each test: no log-on and no token kept (a token would spare the next
            // log-on the password check); log-off cancels the log-on's token, after which no ack is
            // written, so the next test starts from a token as a new process has it.
            internal static void Reset()
            {
                if (SquareApiManager.CurrentState != ConnectionStage.Idle)
                {
                    LogOff();
                }
                TokenStore.Clear();
                Api.CancellationSource = new CancellationTokenSource();
            }

            internal static bool Until(Func<bool> condition, int seconds = 10)
            {
                for (int i = 0; i < seconds * 20 && !condition(); i++)
                {
                    Thread.Sleep(50);
                }
                return condition();
            }

            // A line to the server's standard input (see its usage: "drop LOGIN", "user SPEC" ...);
            // waits for the server's answer to it, a new line with the given text.
            internal void Command(string line, string answer)
            {
                int before = Count(answer);
                process.StandardInput.WriteLine(line);
                process.StandardInput.Flush();
                Assert.True(WaitFor(answer, before + 1), "the server did not answer: " + line);
            }

            // Waits up to 10 s for the server's output to have that many lines with the text.
            internal bool WaitFor(string text, int count = 1)
            {
                return Until(() => Count(text) >= count);
            }

            internal int Count(string text)
            {
                lock (lines)
                {
                    return lines.Count(l => l.Contains(text));
                }
            }

            // POST board/KIND: what an administrator publishes; returns it with its id and time.
            internal JObject Publish(string kind, object item)
            {
                using (var client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = ContentsTypeEntry.APPLICATION_JSON;
                    client.Encoding = Encoding.UTF8;
                    return JObject.Parse(client.UploadString(Settings.Default.GldServer_Product + "board/" + kind, JObject.FromObject(item).ToString()));
                }
            }

            // The example program logged on as the peer: it sends the text to the room and logs
            // off. Returns its output.
            internal string RunPeer(string text)
            {
                var start = new ProcessStartInfo("mono", string.Format("\"{0}\" {1} {2} {3} {4} \"{5}\" \"{6}\"",
                    Built("example", "Example.exe"), Settings.Default.GldServer_Product, PeerEmail, Password, RoomId, text, certificate))
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                using (Process example = Process.Start(start))
                {
                    string output = example.StandardOutput.ReadToEnd();
                    example.WaitForExit();
                    return output;
                }
            }

            // Built beside the tests in the same configuration: tests/SquareApi.Tests/bin/CONFIG/TFM
            // -> PROJECT/bin/CONFIG/TFM/FILE.
            internal static string Built(params string[] parts)
            {
                var framework = new DirectoryInfo(Path.GetDirectoryName(typeof(StandIn).Assembly.Location));
                DirectoryInfo configuration = framework.Parent;
                var path = new List<string> { configuration.Parent.Parent.Parent.Parent.FullName };
                path.AddRange(parts.Take(parts.Length - 1));
                path.AddRange(new[] { "bin", configuration.Name, framework.Name, parts.Last() });
                return Path.Combine(path.ToArray());
            }

            public void Dispose()
            {
                try
                {
                    Reset();
                }
                finally
                {
                    Stop();
                }
            }

            private void Stop()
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
                string settings = Path.Combine(appData, "toast\\Configurations");
                foreach (string login in new[] { Login, Peer })
                {
                    string database = Path.Combine(appData, "evlaVo", login);
                    if (Directory.Exists(database))
                    {
                        Directory.Delete(database, true);
                    }
                    // SettingManager's files are named after the user id: "<email>.ini" and the like.
                    if (Directory.Exists(settings))
                    {
                        foreach (string file in Directory.GetFiles(settings, login + "@corp.example.*", SearchOption.AllDirectories))
                        {
                            File.Delete(file);
                        }
                    }
                }
            }

            private void Keep(string line)
            {
                if (line != null)
                {
                    lock (lines)
                    {
                        lines.Add(line);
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

    // The base of the test classes that log on in each test against the stand-in of the fixture:
    // Reset before and after each test.
    public abstract class LogOnPerTest : IClassFixture<LogonTests.StandIn>, IDisposable
    {
        protected readonly LogonTests.StandIn server;

        protected LogOnPerTest(LogonTests.StandIn server)
        {
            this.server = server;
            Reset();
        }

        public virtual void Dispose()
        {
            Reset();
        }
    }
}
