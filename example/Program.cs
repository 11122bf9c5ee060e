// The library's start: log on to the messenger's servers (here the stand-in of stubs/SquareServer),
// show who logged on and how many contacts they have, send a text to a room, log off.
//   mono Example.exe DIRECTORY_URL USER PASSWORD ROOM TEXT [CERTIFICATE.pem]
namespace Example
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using evlaVo.Messenger.SquareApi;
    using evlaVo.Messenger.SquareApi.Event;
    using evlaVo.Messenger.SquareApi.Model;

    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 5)
            {
                Console.Error.WriteLine("usage: Example.exe DIRECTORY_URL USER PASSWORD ROOM TEXT [CERTIFICATE.pem]");
                return 2;
            }
            string directory = args[0];
            // The stand-in writes its certificate there unless told otherwise.
            string certificate = args.Length > 5 ? args[5] : Path.Combine(Path.GetTempPath(), "squareserver-" + new Uri(directory).Port + ".pem");

            string trusted = Trust(certificate);
            int result;
            try
            {
                SetDirectory(directory);
                result = Run(args[1], args[2], long.Parse(args[3]), args[4]);
            }
            finally
            {
                if (trusted != null)
                {
                    File.Delete(trusted);
                }
            }
            // The library keeps worker threads of its own; they end with the process.
            Environment.Exit(result);
            return result;
        }

        private static int Run(string user, string password, long room, string text)
        {
            SquareApiManager api = SquareApiManager.Instance;
            LogonEventHandlerArgs logon = null;
            var logonDone = new ManualResetEvent(false);
            var logoffDone = new ManualResetEvent(false);
            api.LogonDone += (sender, e) => { logon = e; logonDone.Set(); };
            api.LogoffDone += (sender, e) => logoffDone.Set();

            api.LogOn(user, password, user, "PC", "en", string.Empty, string.Empty);
            if (!logonDone.WaitOne(TimeSpan.FromMinutes(2)))
            {
                Console.WriteLine("LogonDone: no answer");
                return 1;
            }
            if (!logon.Success)
            {
                Console.WriteLine("LogonDone: failed, {0} {1}", logon.AuthResult, logon.AuthResultDetailMessage);
                return 1;
            }
            Console.WriteLine("LogonDone: success");
            Console.WriteLine("Profile: {0}", api.SelfContact == null ? "(none)" : api.SelfContact.DisplayName);
            api.GetGroupAndContactList(false, false);
            Console.WriteLine("Contacts: {0}", api.Contacts.Count);

            // Chat returns the message id at once; the message is stored when the server answers.
            long id = api.Chat(room, text, -1, 0, MessageType.Text);
            ISquareMessage sent = null;
            for (int i = 0; i < 100 && (sent = api.GetMessageById(id)) == null; i++)
            {
                Thread.Sleep(100);
            }
            Console.WriteLine("Message id: {0} ({1})", id, sent == null ? "no answer" : sent.Success ? "sent" : "refused");

            api.LogOff();
            Console.WriteLine(logoffDone.WaitOne(TimeSpan.FromMinutes(1)) ? "LogoffDone" : "LogoffDone: no answer");
            return 0;
        }

        // The directory (GLD) address is the setting that points the library at its servers; the
        // settings class is internal to the library, so it is set by name.
        private static void SetDirectory(string url)
        {
            Type settings = typeof(SquareApiManager).Assembly.GetType("evlaVo.Messenger.SquareApi.Properties.Settings", true);
            object values = settings.GetProperty("Default").GetValue(null);
            settings.GetProperty("GldServer_Product").SetValue(values, url);
        }

        // Mono's TLS layer trusts the certificates in the user's Mono trust folder, each filed under
        // the OpenSSL hash of its subject. The stand-in's certificate is filed there for this run
        // only; the returned path is removed at the end (null: it was there already).
        private static string Trust(string pem)
        {
            var start = new ProcessStartInfo("openssl", "x509 -hash -noout -in \"" + pem + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            string hash;
            using (Process openssl = Process.Start(start))
            {
                hash = openssl.StandardOutput.ReadToEnd().Trim();
                openssl.WaitForExit();
                if (openssl.ExitCode != 0)
                {
                    throw new InvalidOperationException("cannot read the certificate " + pem);
                }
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
