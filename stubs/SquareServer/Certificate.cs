// Stand-in server for the messenger's servers, written from the library's callers: the chat
// gateway's TLS certificate, made at start with the openssl tool (Mono 6.8 has no
// CertificateRequest). It is self-signed for 127.0.0.1, the host name the client checks; only its
// public part is kept on disk, for the clients that are to trust it.
namespace SquareServer
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Security.Cryptography.X509Certificates;

    internal static class Certificate
    {
        internal static X509Certificate2 Create(string pemPath)
        {
            string dir = Path.Combine(Path.GetTempPath(), "squareserver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string key = Path.Combine(dir, "key.pem"), cert = Path.Combine(dir, "cert.pem"), pfx = Path.Combine(dir, "cert.pfx");
                string password = Guid.NewGuid().ToString("N");
                // A subject of its own (OU) gives each server's certificate its own file name in
                // the clients' trust folder, which servers of parallel test runs share.
                OpenSsl("req -x509 -newkey rsa:2048 -nodes -days 30 -subj /CN=127.0.0.1/OU=" + Guid.NewGuid().ToString("N") + " -addext subjectAltName=IP:127.0.0.1 -keyout \"" + key + "\" -out \"" + cert + "\"");
                // PBE-SHA1-3DES: the PKCS#12 encryption that Mono can read.
                OpenSsl("pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -inkey \"" + key + "\" -in \"" + cert + "\" -out \"" + pfx + "\" -passout pass:" + password);
                var certificate = new X509Certificate2(pfx, password, X509KeyStorageFlags.Exportable);
                File.Copy(cert, pemPath, true);
                return certificate;
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        private static void OpenSsl(string arguments)
        {
            var start = new ProcessStartInfo("openssl", arguments) { UseShellExecute = false, RedirectStandardError = true };
            using (Process process = Process.Start(start))
            {
                string errors = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("openssl " + arguments.Split(' ')[0] + " failed: " + errors);
                }
            }
        }
    }
}
