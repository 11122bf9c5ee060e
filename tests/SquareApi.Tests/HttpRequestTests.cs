namespace SquareApi.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.HttpResponseEntry;
    using evlaVo.Messenger.SquareApi.InfoStore;
    using Newtonsoft.Json;
    using Presence2;
    using Xunit;

    // The request base (ApiRequestBase.ExecuteWithRetry) against an app proxy on 127.0.0.1 that the
    // test runs; the library finds it through ServerInfoStore, filled from a directory (GLD) reply.
    [Collection("SquareApi static stores")]
    public class HttpRequestTests : IDisposable
    {
        private static readonly string ServicedeskPath = StringResources.ReadPrefixedString(20831);
        private static readonly string RefreshPath = StringResources.ReadPrefixedString(16905);
        private static readonly string GroupAndContactPath = "/" + nameof(GroupAndContactListRequest);
        private const string TokenReply = "{\"access_token\":\"new-access\",\"expires_in\":3600,\"refresh_token\":\"new-refresh\",\"token_type\":\"bearer\"}";

        private readonly AppProxy proxy = new AppProxy();
        private readonly string[] savedToken = { TokenStore.AccessTokenValue, TokenStore.RefreshTokenValue, TokenStore.TokenType };
        private readonly long savedExpireTime = TokenStore.TokenExpireTime;
        private readonly string savedAppProxy = ServerInfoStore.PrimaryAppProxyServer;
        private readonly string savedPresenceProxy = ServerInfoStore.PrimaryPresenceProxyServer;
        private readonly string savedPlatform = SystemInfoStore.EpPlatform;

        public HttpRequestTests()
        {
            // The stand-in paths ("s<id>") have no leading "/", so the address carries one: the base
            // "http://127.0.0.1:PORT/ap:PORT" takes any suffix (as stubs/SquareServer does).
            string gldReply = "{\"primary\":[{\"serverType\":" + (int)StatusCode.Pending + ",\"serverAddress\":\"127.0.0.1:" + proxy.Port
                + "/ap\",\"serverPort\":" + proxy.Port + "}],\"secondary\":[]}";
            new ServerInfoStore().Save(JsonConvert.DeserializeObject<GldGetServerAddressResponseEntry>(gldReply));

            // As after SaveLogonInfo: the device-id header reads the settings, whose folder is named by the platform.
            SystemInfoStore.EpPlatform = "platform";
            TokenStore.AccessTokenValue = "old-access";
            TokenStore.RefreshTokenValue = "old-refresh";
            TokenStore.TokenType = "bearer";
        }

        public void Dispose()
        {
            proxy.Dispose();
            SystemInfoStore.EpPlatform = savedPlatform;
            TokenStore.AccessTokenValue = savedToken[0];
            TokenStore.RefreshTokenValue = savedToken[1];
            TokenStore.TokenType = savedToken[2];
            TokenStore.TokenExpireTime = savedExpireTime;
            typeof(ServerInfoStore).GetProperty("PrimaryAppProxyServer").SetValue(null, savedAppProxy);
            typeof(ServerInfoStore).GetProperty("PrimaryPresenceProxyServer").SetValue(null, savedPresenceProxy);
        }

        [Fact]
        public void UnauthorizedReplyRefreshesTheTokenAndReissuesTheCallOnce()
        {
            proxy.Answer(ServicedeskPath, n => n == 1 ? Reply(401, "{}") : Reply(204, string.Empty));
            proxy.Answer(RefreshPath, n => Reply(200, TokenReply));

            Assert.True(SquareApiManager.Instance.GetServicedeskInfo());

            Assert.Equal(new[] { ServicedeskPath, RefreshPath, ServicedeskPath }, proxy.Calls.Select(c => c.Path));
            Assert.Equal("old-refresh", proxy.Calls[1].Form[StringResources.ReadPrefixedString(16951)]);
            // EnsureAuthorized writes the new token under its own header key, beside the one the request was built with.
            NameValueCollection retried = proxy.Calls[2].Headers;
            Assert.Contains("bearer new-access", retried.AllKeys.Select(k => retried[k]));
        }

        [Fact]
        public void CallStillRefusedAfterTheRefreshGivesUpAfterThreeTries()
        {
            proxy.Answer(ServicedeskPath, n => Reply(401, "{}"));
            proxy.Answer(RefreshPath, n => Reply(200, TokenReply));

            Assert.False(SquareApiManager.Instance.GetServicedeskInfo());

            Assert.Equal(new[] { ServicedeskPath, RefreshPath, ServicedeskPath, ServicedeskPath }, proxy.Calls.Select(c => c.Path));
        }

        [Fact]
        public void ErrorCodeOfAnUnboundDeviceDisconnectsWithThatCause()
        {
            SquareApiManager manager = SquareApiManager.Instance;
            FieldInfo disconnecting = typeof(SquareApiManager).GetField("isDisconnecting", BindingFlags.NonPublic | BindingFlags.Instance);
            DisconnectCause savedCause = manager.DisconnectCause;
            disconnecting.SetValue(manager, false);
            manager.IsUnboundedDevice = false;
            proxy.Answer(ServicedeskPath, n => Reply(400, "{\"error\":\"cfc-900007\"}"));
            try
            {
                Assert.False(manager.GetServicedeskInfo());

                Assert.True(manager.IsUnboundedDevice);
                Assert.Equal(DisconnectCause.UNBOUNDED_DEVICE, manager.DisconnectCause);
            }
            finally
            {
                disconnecting.SetValue(manager, false);
                manager.IsUnboundedDevice = false;
                manager.DisconnectCause = savedCause;
            }
        }

        [Fact]
        public void ErrorCodeOfAStaleListFetchesTheWholeGroupAndContactList()
        {
            string savedSyncTime = GroupAndContactStore.syncTime;
            GroupAndContactStore.syncTime = "1";
            proxy.Answer(ServicedeskPath, n => Reply(400, "{\"error\":\"cfc-900008\"}"));
            try
            {
                SquareApiManager.Instance.GetServicedeskInfo();

                Call fetch = proxy.WaitFor(GroupAndContactPath, TimeSpan.FromSeconds(5));
                Assert.NotNull(fetch);
                // No query at all: a delta fetch would send the stored sync time.
                Assert.Equal(GroupAndContactPath, fetch.Rest);
            }
            finally
            {
                GroupAndContactStore.syncTime = savedSyncTime;
            }
        }

        [Fact]
        public void TokenReplyFillsTheTokenStore()
        {
            string savedLogin = SystemInfoStore.LoginID, savedPassword = SystemInfoStore.Password;
            SystemInfoStore.LoginID = "user";
            SystemInfoStore.Password = "password";
            TokenStore.Clear();
            proxy.Answer("/" + nameof(TokenIssueRequest), n => Reply(200, TokenReply));
            try
            {
                long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                Assert.True(SquareApiManager.Instance.IssueToken(out _, out _));
                long after = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

                Assert.Equal("new-access", TokenStore.AccessTokenValue);
                Assert.Equal("new-refresh", TokenStore.RefreshTokenValue);
                Assert.Equal("bearer", TokenStore.TokenType);
                Assert.InRange(TokenStore.TokenExpireTime, before + 3600000, after + 3600000);
            }
            finally
            {
                SystemInfoStore.LoginID = savedLogin;
                SystemInfoStore.Password = savedPassword;
            }
        }

        private static Tuple<int, string> Reply(int status, string body)
        {
            return Tuple.Create(status, body);
        }

        private sealed class Call
        {
            internal string Path;
            internal string Rest;
            internal NameValueCollection Headers;
            internal NameValueCollection Form;
        }

        // Answers the paths it was given (by the request's path suffix) and keeps every call it got.
        private sealed class AppProxy : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            private readonly Dictionary<string, Func<int, Tuple<int, string>>> answers = new Dictionary<string, Func<int, Tuple<int, string>>>();
            private readonly List<Call> calls = new List<Call>();

            internal AppProxy()
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                listener.Start();
                new Thread(Loop) { IsBackground = true }.Start();
            }

            internal int Port { get; }

            internal List<Call> Calls
            {
                get { lock (calls) return calls.ToList(); }
            }

            internal void Answer(string path, Func<int, Tuple<int, string>> answer)
            {
                answers[path] = answer;
            }

            internal Call WaitFor(string path, TimeSpan timeout)
            {
                DateTime end = DateTime.UtcNow + timeout;
                lock (calls)
                {
                    Call call;
                    while ((call = calls.FirstOrDefault(c => c.Path == path)) == null && DateTime.UtcNow < end)
                    {
                        Monitor.Wait(calls, end - DateTime.UtcNow);
                    }
                    return call;
                }
            }

            public void Dispose()
            {
                listener.Close();
            }

            private static NameValueCollection ParseForm(string body)
            {
                var form = new NameValueCollection();
                foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = pair.Split(new[] { '=' }, 2);
                    form[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : string.Empty;
                }
                return form;
            }

            private void Loop()
            {
                string prefix = "/ap:" + Port;
                string separator = StringResources.ReadPrefixedString(16217);
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    HttpListenerRequest request = context.Request;
                    string rest = request.RawUrl.StartsWith(prefix, StringComparison.Ordinal) ? request.RawUrl.Substring(prefix.Length) : request.RawUrl;
                    string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                    var call = new Call { Rest = rest, Path = rest.Split(new[] { separator }, StringSplitOptions.None)[0], Headers = request.Headers, Form = ParseForm(body) };
                    Func<int, Tuple<int, string>> answer;
                    int count;
                    lock (calls)
                    {
                        calls.Add(call);
                        count = calls.Count(c => c.Path == call.Path);
                        Monitor.PulseAll(calls);
                    }
                    Tuple<int, string> reply = answers.TryGetValue(call.Path, out answer) ? answer(count) : Reply(404, "{}");

                    byte[] bytes = Encoding.UTF8.GetBytes(reply.Item2);
                    context.Response.StatusCode = reply.Item1;
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
        }
    }
}
