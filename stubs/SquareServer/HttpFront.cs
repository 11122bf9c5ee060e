// Stand-in server for the messenger's servers, written from the library's callers: the HTTP side,
// i.e. the directory (GLD) and, behind the addresses the directory hands out, the app proxy, the
// presence proxy and the file server. Paths, header names and query/body keys are the ones the
// library's request classes build, taken from the same StringResources calls.
namespace SquareServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Presence2;

    internal sealed class Call
    {
        internal string Method;
        internal string Path;
        internal Dictionary<string, string> Query = new Dictionary<string, string>();
        internal JObject Body = new JObject();
        // The request body as it came, for bodies that are neither JSON nor a form (a file).
        internal byte[] Content = new byte[0];
        internal System.Collections.Specialized.NameValueCollection Headers;

        internal string Q(int id)
        {
            string value;
            return Query.TryGetValue(StringResources.ReadPrefixedString(id), out value) ? value : null;
        }

        internal string B(int id)
        {
            JToken value = Body[StringResources.ReadPrefixedString(id)];
            return value == null || value.Type == JTokenType.Null ? null : value.ToString();
        }
    }

    internal sealed class Reply
    {
        internal int Status = 200;
        internal object Body;
        // With a byte[] Body: the file's name, sent in Content-Disposition.
        internal string FileName;

        internal static Reply Json(object body)
        {
            return new Reply { Body = body };
        }

        internal static Reply Error(int status, string error)
        {
            return new Reply { Status = status, Body = new JObject { ["error"] = error } };
        }
    }

    internal sealed class HttpFront : IDisposable
    {
        // Roles of the addresses in the directory reply; the GLD itself answers at the root.
        internal const string AppProxy = "ap", PresenceProxy = "pp", FileServer = "fs";

        private static readonly string Separator = StringResources.ReadPrefixedString(16217);

        private readonly HttpListener listener = new HttpListener();
        private readonly List<Tuple<string, string, Func<Call, Reply>>> routes = new List<Tuple<string, string, Func<Call, Reply>>>();
        private Thread thread;

        internal HttpFront(int port)
        {
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        internal int Port { get; }

        /// <summary>
        /// The client builds a base URL as scheme + ServerAddress + ":" + ServerPort and appends
        /// the request's path suffix, which for most requests is a hidden string without a leading
        /// "/". The address handed out is therefore "127.0.0.1:PORT/ROLE", which makes the base
        /// "http://127.0.0.1:PORT/ROLE:PORT": a valid URL to which any suffix can be appended.
        /// </summary>
        internal string AddressOf(string role)
        {
            return "127.0.0.1:" + Port + "/" + role;
        }

        internal void Route(string role, string path, Func<Call, Reply> handler)
        {
            routes.Add(Tuple.Create(role, path, handler));
        }

        internal void Start()
        {
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = "SquareServer HTTP" };
            thread.Start();
        }

        public void Dispose()
        {
            try
            {
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Loop()
        {
            while (listener.IsListening)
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
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            Reply reply;
            string label = context.Request.HttpMethod + " " + context.Request.RawUrl;
            try
            {
                reply = Dispatch(context.Request, ref label);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                reply = Reply.Error(500, e.Message);
            }
            Console.WriteLine("HTTP {0} -> {1}", label, reply.Status);
            try
            {
                byte[] bytes = reply.Body as byte[] ?? Encoding.UTF8.GetBytes(reply.Body == null ? "{}" : reply.Body as string ?? JsonConvert.SerializeObject(reply.Body));
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = reply.Body is byte[] ? "application/octet-stream" : "application/json; charset=utf-8";
                if (reply.FileName != null)
                {
                    context.Response.AddHeader("Content-Disposition", new System.Net.Mime.ContentDisposition { FileName = reply.FileName }.ToString());
                }
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("HTTP reply not sent: " + e.Message);
            }
        }

        // The raw URL is "/" [ROLE ":" PORT] path [separator query]; the separator is the hidden
        // string the client puts between path and query.
        private Reply Dispatch(HttpListenerRequest request, ref string label)
        {
            string rest = request.RawUrl.Substring(1);
            string role = string.Empty;
            foreach (string candidate in new[] { AppProxy, PresenceProxy, FileServer })
            {
                string prefix = candidate + ":" + Port;
                if (rest.StartsWith(prefix, StringComparison.Ordinal))
                {
                    role = candidate;
                    rest = rest.Substring(prefix.Length);
                    break;
                }
            }

            var route = routes
                .Where(r => r.Item1 == role && (rest == r.Item2 || rest.StartsWith(r.Item2 + Separator, StringComparison.Ordinal)))
                .OrderByDescending(r => r.Item2.Length)
                .FirstOrDefault();
            label = request.HttpMethod + " " + (role.Length > 0 ? role + " " : string.Empty) + (route == null ? rest : route.Item2);
            if (route == null)
            {
                return Reply.Error(404, "no such path");
            }

            var call = new Call { Method = request.HttpMethod, Path = route.Item2, Headers = request.Headers };
            if (rest.Length > route.Item2.Length)
            {
                ParseForm(rest.Substring(route.Item2.Length + Separator.Length), call.Query);
            }

            using (var content = new MemoryStream())
            {
                request.InputStream.CopyTo(content);
                call.Content = content.ToArray();
            }
            string body = Encoding.UTF8.GetString(call.Content);
            if (body.Length > 0)
            {
                if (request.ContentType == ContentsTypeEntry.APPLICATION_URLENCODED)
                {
                    var form = new Dictionary<string, string>();
                    ParseForm(body, form);
                    call.Body = JObject.FromObject(form);
                }
                else if (request.ContentType == ContentsTypeEntry.APPLICATION_JSON)
                {
                    call.Body = JObject.Parse(body);
                }
            }
            return route.Item3(call);
        }

        private static void ParseForm(string text, Dictionary<string, string> target)
        {
            foreach (string pair in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
                string value = equals < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(equals + 1));
                string earlier;
                target[key] = target.TryGetValue(key, out earlier) ? earlier + "," + value : value;
            }
        }
    }
}
