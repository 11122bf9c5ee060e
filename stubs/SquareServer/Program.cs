// Stand-in server for the messenger's servers, written from the library's callers: the directory
// (GLD), app proxy, presence proxy and file server over HTTP and the chat gateway over TLS, all on
// 127.0.0.1, with users, groups and rooms from the command line and everything else computed from
// the requests.
namespace SquareServer
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using evlaVo.Messenger.SquareApi.TcpMessage.Gpb;

    public sealed class StandInServer : IDisposable
    {
        internal const string Usage =
            "SquareServer [--port N] [--chat-port N] [--cert FILE] --user EMAIL:PASSWORD[:NAME] ... [--group OWNER:NAME=LOGIN,...] [--room ID:LOGIN,...]\n" +
            "  --port       HTTP port of the directory and the servers it names (0 or none: a free one)\n" +
            "  --chat-port  TLS port of the chat gateway (0 or none: a free one)\n" +
            "  --cert       where to write the gateway's certificate (PEM); default squareserver-PORT.pem in the temp folder\n" +
            "Redirected standard input takes \"drop LOGIN\" lines: each ends that user's chat connections;\n" +
            "\"reset LOGIN [CAUSE]\": a ConnectionReset push (cause DUPLICATED_LOGIN if none) to the user's chat connections;\n" +
            "\"echo LOGIN [N]\": a ClientEcho push to them (N of them in one write);\n" +
            "\"user EMAIL:PASSWORD[:NAME]\" lines (no spaces): each adds a user as --user does;\n" +
            "\"room ID:LOGIN,...\": adds a room as --room does, told to no one;\n" +
            "\"type LOGIN ROOM\": the room's other member is typing, to the user's subscribed sessions;\n" +
            "\"vchat LOGIN ROOM\": the room's other member opens a video chat channel there, calling the user;\n" +
            "\"leave LOGIN ROOM\": the user leaves the room as by its EndChat, told to the members left;\n" +
            "\"timeout LOGIN ROOM\": the user's unanswered call into the room's video chat channel times out;\n" +
            "\"announce TEXT\": an operator's announcement to everyone on line;\n" +
            "\"block LOGIN OTHER\": the user blocks OTHER, whose adding the user as a contact is refused;\n" +
            "and \"react LOGIN ROOM MSGID EMOJI\": the user reacts to the room's message (again: takes it back).";

        private State state;
        private HttpFront http;
        private ChatGateway chat;
        private Services services;

        private StandInServer()
        {
        }

        /// <summary>The GLD address for the client's GldServer_* setting.</summary>
        public string DirectoryUrl { get; private set; }

        public int ChatPort { get; private set; }

        /// <summary>The chat gateway's self-signed certificate, public part only.</summary>
        public string CertificatePath { get; private set; }

        /// <summary>Where the example looks for the certificate of a server on this port.</summary>
        public static string DefaultCertificatePath(int port)
        {
            return Path.Combine(Path.GetTempPath(), "squareserver-" + port + ".pem");
        }

        public static StandInServer Start(string[] args)
        {
            var state = new State();
            int port = 0, chatPort = 0;
            string certPath = null;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : throw new ArgumentException(Usage);
                switch (args[i])
                {
                    case "--port": port = int.Parse(value); break;
                    case "--chat-port": chatPort = int.Parse(value); break;
                    case "--cert": certPath = value; break;
                    case "--user": state.AddUser(value); break;
                    case "--group": state.AddGroup(value); break;
                    case "--room": state.AddRoom(value); break;
                    default: throw new ArgumentException(Usage);
                }
                i++;
            }
            if (state.Users.Count == 0)
            {
                throw new ArgumentException(Usage);
            }

            var server = new StandInServer { state = state };
            port = port != 0 ? port : FreePort();
            server.CertificatePath = Path.GetFullPath(certPath ?? DefaultCertificatePath(port));
            server.chat = new ChatGateway(state, Certificate.Create(server.CertificatePath), chatPort);
            server.chat.Start();
            server.http = new HttpFront(port);
            server.services = new Services(state, server.http, server.chat.Port);
            server.http.Start();
            server.DirectoryUrl = "http://127.0.0.1:" + port + "/";
            server.ChatPort = server.chat.Port;
            return server;
        }

        /// <summary>Closes the user's chat connections; returns how many there were.</summary>
        public int Drop(string login)
        {
            return chat.Drop(login);
        }

        /// <summary>Tells the user's subscribed sessions that the room's other member is typing.</summary>
        public int Type(string login, long roomId)
        {
            return chat.Type(login, roomId);
        }

        /// <summary>The user leaves the room as by its EndChat; false when it is no member.</summary>
        public bool Leave(string login, long roomId)
        {
            return chat.Leave(login, roomId);
        }

        /// <summary>The user reacts to a message of the room; false when there is no such.</summary>
        public bool React(string login, long roomId, long msgId, int emoji)
        {
            lock (state.Lock)
            {
                return state.React(login, roomId, msgId, emoji);
            }
        }

        /// <summary>The user blocks the other one; false when either is unknown.</summary>
        public bool Block(string login, string other)
        {
            lock (state.Lock)
            {
                User user = state.FindUser(login), blocked = state.FindUser(other);
                if (user == null || blocked == null)
                {
                    return false;
                }
                user.Blocks.Add(blocked.Id);
                return true;
            }
        }

        /// <summary>An operator's announcement to everyone on line; returns to how many chat connections.</summary>
        public int Announce(string text)
        {
            return chat.Announcement(text);
        }

        /// <summary>The room's other member opens a video chat channel there, calling the user; its id, or null when refused.</summary>
        public string VChat(string login, long roomId)
        {
            lock (state.Lock)
            {
                return services.OpenByPeer(login, roomId);
            }
        }

        /// <summary>The user's unanswered call into the room's video chat channel times out; false when there is none.</summary>
        public bool VChatTimeout(string login, long roomId)
        {
            lock (state.Lock)
            {
                return services.TimeOut(login, roomId);
            }
        }

        /// <summary>Pushes a ConnectionReset (or, with no cause, that many ClientEchoes in one write) to the user's chat connections; returns how many there were.</summary>
        public int Push(string login, ConnectionResetCause? reset, int echoes = 1)
        {
            return chat.Push(login, reset, echoes);
        }

        /// <summary>Adds a user as --user does.</summary>
        public void AddUser(string spec)
        {
            lock (state.Lock)
            {
                state.AddUser(spec);
            }
        }

        /// <summary>Adds a room as --room does.</summary>
        public void AddRoom(string spec)
        {
            lock (state.Lock)
            {
                state.AddRoom(spec);
            }
        }

        public void Dispose()
        {
            http?.Dispose();
            chat?.Dispose();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }

    internal static class Program
    {
        private static int Main(string[] args)
        {
            StandInServer server;
            try
            {
                server = StandInServer.Start(args);
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                return 2;
            }
            Console.WriteLine("Directory (GLD): {0}", server.DirectoryUrl);
            Console.WriteLine("Chat gateway (TLS): 127.0.0.1:{0}", server.ChatPort);
            Console.WriteLine("Certificate: {0}", server.CertificatePath);
            Console.WriteLine("Ready. Ctrl+C stops.");

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            // Only from a pipe or file: a terminal read by a background job would stop the process.
            if (Console.IsInputRedirected)
            {
                new Thread(() => ReadCommands(server)) { IsBackground = true, Name = "SquareServer commands" }.Start();
            }
            stop.WaitOne();
            server.Dispose();
            return 0;
        }

        // "drop LOGIN": a test's way to make the server lose a client's chat connection; "user SPEC":
        // a test's way to have more users than the fixture started with; "type", "react", "vchat" and "leave": what
        // another member's client would make the server push; "reset", "echo" and "timeout": the server's own
        // pushes of a ConnectionReset, a ClientEcho and a call's timeout. The end
        // of the input (e.g. /dev/null) ends only this reader.
        private static void ReadCommands(StandInServer server)
        {
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 2 && words[0] == "drop")
                {
                    Console.WriteLine("Dropped {0} chat connection(s) of {1}", server.Drop(words[1]), words[1]);
                }
                else if ((words.Length == 2 || words.Length == 3) && words[0] == "reset")
                {
                    var cause = words.Length == 3 ? (ConnectionResetCause)Enum.Parse(typeof(ConnectionResetCause), words[2]) : ConnectionResetCause.DUPLICATED_LOGIN;
                    Console.WriteLine("Reset {0} chat connection(s) of {1}", server.Push(words[1], cause), words[1]);
                }
                else if ((words.Length == 2 || words.Length == 3) && words[0] == "echo")
                {
                    Console.WriteLine("Echoed {0} chat connection(s) of {1}", server.Push(words[1], null, words.Length == 3 ? int.Parse(words[2]) : 1), words[1]);
                }
                else if (words.Length == 2 && words[0] == "user")
                {
                    server.AddUser(words[1]);
                    Console.WriteLine("Added user {0}", words[1]);
                }
                else if (words.Length == 2 && words[0] == "room")
                {
                    server.AddRoom(words[1]);
                    Console.WriteLine("Added room {0}", words[1]);
                }
                else if (words.Length == 3 && words[0] == "block")
                {
                    Console.WriteLine("Block {0}: {1}", line.Substring(6), server.Block(words[1], words[2]) ? "done" : "refused");
                }
                else if (words.Length == 3 && words[0] == "type")
                {
                    Console.WriteLine("Typing sent to {0} session(s) of {1}", server.Type(words[1], long.Parse(words[2])), words[1]);
                }
                else if (words.Length == 3 && words[0] == "vchat")
                {
                    Console.WriteLine("VChat {0}: {1}", line.Substring(6), server.VChat(words[1], long.Parse(words[2])) ?? "refused");
                }
                else if (words.Length == 3 && words[0] == "leave")
                {
                    Console.WriteLine("Leave {0}: {1}", line.Substring(6), server.Leave(words[1], long.Parse(words[2])) ? "done" : "refused");
                }
                else if (words.Length == 3 && words[0] == "timeout")
                {
                    Console.WriteLine("Timeout {0}: {1}", line.Substring(8), server.VChatTimeout(words[1], long.Parse(words[2])) ? "done" : "refused");
                }
                else if (words.Length == 5 && words[0] == "react")
                {
                    bool done = server.React(words[1], long.Parse(words[2]), long.Parse(words[3]), int.Parse(words[4]));
                    Console.WriteLine("Reaction {0}: {1}", line.Substring(6), done ? "done" : "refused");
                }
                else if (words.Length > 1 && words[0] == "announce")
                {
                    Console.WriteLine("Announcement sent to {0} chat connection(s)", server.Announce(line.Trim().Substring(8).Trim()));
                }
                else if (words.Length > 0)
                {
                    Console.WriteLine("Unknown command: {0}", line);
                }
            }
        }
    }
}
