// Stand-in for the messenger's updater (update\mseupdater.exe), the host program that
// UpdateManager.CheckUpdate starts with "-vVERSION -sSTART -eEND -uURL -lLANGUAGE". It downloads
// and installs nothing: it appends the arguments it got, one line per run, to mseupdater.log in
// its working folder and exits.
namespace Updater
{
    using System;
    using System.IO;

    internal static class Program
    {
        private static int Main(string[] args)
        {
            File.AppendAllText("mseupdater.log", string.Join(" ", args) + Environment.NewLine);
            return 0;
        }
    }
}
