/*
 * Decides whether the application should update and, if so, starts a separate updater process.
 * CheckUpdate first reads the UpdateOption app setting. It then asks the server about the running
 * assembly's product version, reads a per-version status from the current user's registry, and
 * drops CanUpdate to Inform when no updater sits in the "update" subfolder. For Inform or
 * CanUpdate it passes the full MSI download URL to UpdateMessenger. That method stops running
 * updater processes, makes sure an up-to-date copy of the updater is under "update", and starts it
 * with quoted arguments; if it fails, the result becomes Suspend.
 */
using evlaVo.Messenger.SquareApi.HttpResponseEntry;
using evlaVo.Messenger.Utility;
using evlaVo.Messenger.Utility.Helper.Pattern;
using evlaVo.Messenger.Utility.Log;
using Microsoft.Win32;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
namespace evlaVo.Messenger.SquareApi.Manager
{
    public class UpdateManager
    {

        public static Utility.UpdateStatus CheckUpdate(string userId, string platform, string langCode)
        {
            //if the setting, UpdateOptions, disables updating or there is no user...

            if (GetUpdateOption() == UpdateOptions.DisableAutoUpdate || string.IsNullOrEmpty(userId))
            {
                // Updates are skipped only when the setting is DisableAutoUpdate or there is no
                // user; a missing or unreadable setting counts as AutoUpdate.
                return Utility.UpdateStatus.None;
            }

            //Check if there is new version
            GetVersionInfoResponseEntry vi = SingletonLazy<SquareApiManager>.Instance.GetAppVersionInfo(userId, FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion, platform);
            // A null server response means there is nothing to do.
            if (vi == null)
            {
                return Utility.UpdateStatus.None;
            }

            try
            {
                // The check returns None when no update is offered, no version is given or
                // download is disabled. It also returns None when the versions match exactly as
                // strings, ignoring case. Any other difference in the version strings goes on to
                // the update path.
                if (!vi.availableUpdate || string.IsNullOrEmpty(vi.latestAppVersion) ||
                    !vi.enableDownload || string.Compare(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion, vi.latestAppVersion, true) == 0)
                {
                    AppLog.Info("No new update{0}, availableUpdate:{1}, enableDownload:{2}", vi.latestAppVersion, vi.availableUpdate, vi.enableDownload);
                    return Utility.UpdateStatus.None;
                }
            }
            catch (Exception ex)
            {
                AppLog.Warn("error compare version: {0}", ex.Message);
                // If the check throws, the result is Inform rather than None.
                return Utility.UpdateStatus.Inform;
            }

            // Inform is the default when the registry key or the value for this version is
            // missing.
            Utility.UpdateStatus state = Utility.UpdateStatus.Inform;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\QUAVILOR\TalkADM-vivacloud", false))
                {
                    if (key != null)
                    {
                        try
                        {
                            // The value name is the latest version string, so each offered version
                            // keeps its own stored status. If the value is not a boxed int, the
                            // cast throws, the inner catch logs it, and the result stays Inform;
                            // unknown numbers also map to Inform.
                            Object o = key.GetValue(vi.latestAppVersion);
                            if (o != null)
                            {
                                int i = (int)o;
                                switch (i)
                                {
                                    case (int)Utility.UpdateStatus.Inform:
                                        state = Utility.UpdateStatus.Inform;
                                        break;
                                    case (int)Utility.UpdateStatus.CanUpdate:
                                        state = Utility.UpdateStatus.CanUpdate;
                                        break;
                                    case (int)Utility.UpdateStatus.Suspend:
                                        state = Utility.UpdateStatus.Suspend;
                                        break;
                                    default:
                                        state = Utility.UpdateStatus.Inform;
                                        break;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            AppLog.Warn("error reading regestry: {0}", ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AppLog.Warn("error reading regestry: {0}", ex.Message);
            }

            // CanUpdate needs the updater already present under "update"; if it is absent, the
            // user is only informed.
            if (state == Utility.UpdateStatus.CanUpdate)
            {
                if (!IsUpdaterExists())
                {
                    state = Utility.UpdateStatus.Inform;
                }
            }

            // Only Inform and CanUpdate reach the launch step; Suspend is returned as it is.
            if (state != Utility.UpdateStatus.None && state != Utility.UpdateStatus.Suspend)
            {
                if (vi.downloadInfo.Count >= 1)
                {
                    // Picks the first download entry whose type, lowercased, contains
                    // "full_mse_msi". If none matches, an empty URL is passed on, which
                    // QuoteArgument turns into "".
                    GetDownloadInfoResponseEntry downloadInfoEntry = vi.downloadInfo.Where(di => di.downloadType.ToLower().Contains("full_mse_msi")).FirstOrDefault();
                    string url = downloadInfoEntry == null ? string.Empty : downloadInfoEntry.downloadUrl;
                    if (!UpdateMessenger(vi.latestAppVersion, vi.availableStartTimestamp, vi.availableEndTimestamp, url, langCode))
                        state = Utility.UpdateStatus.Suspend;
                    // A failed launch turns the result into Suspend; a successful one keeps Inform
                    // or CanUpdate.
                    return state;
                }
            }

            // Reached when the state is Suspend or the download list is empty; the state is logged
            // and returned unchanged.
            AppLog.Warn("Notification System is busy. {0}", state);

            return state;
        }


        /// <summary>
        /// Parses the UpdateOption app setting without regard to case; a missing or unparsable
        /// value gives AutoUpdate.
        /// </summary>
        private static Utility.UpdateOptions GetUpdateOption()
        {
            string updateOption = ConfigurationManager.AppSettings["UpdateOption"];
            Utility.UpdateOptions option;
            if (Enum.TryParse<Utility.UpdateOptions>(updateOption, true, out option))
            {
                return option;
            }
            return Utility.UpdateOptions.AutoUpdate;
        }


        private static bool UpdateMessenger(string newMessengerVersion, long messengerInstallStartTime, long messengerInstallEndTime, string messengerInstallDownloadURL, string langCode)
        {
            // Running updater processes are stopped before the updater copy is checked or
            // replaced.
            bool ret = KillUpdater();

            // If the updater copy cannot be put in place, this returns false, and CheckUpdate then
            // reports Suspend.
            if (!ExistSameUpdater())
            {
                return false;
            }

            // Updater -v(MessengerVersion) -s(StartTime) -e(EndTime) -u(URL) -l(LanguageCode)
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "update", "mseupdater.exe");
                psi.WorkingDirectory = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "update");
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                // For example, version 1.2, start 100, end 200, an empty URL and language en
                // produce the arguments -v"1.2" -s100 -e200 -u"" -l"en".
                psi.Arguments = string.Format(@"-v{0} -s{1} -e{2} -u{3} -l{4}", QuoteArgument(newMessengerVersion), messengerInstallStartTime, messengerInstallEndTime, QuoteArgument(messengerInstallDownloadURL), QuoteArgument(langCode));

                // Disposing the Process only releases this handle. The method returns true as soon
                // as the updater has started, without waiting for it to finish.
                using (Process p = new Process())
                {
                    p.StartInfo = psi;
                    p.Start();
                }
            }
            catch (Exception ex)
            {
                AppLog.Warn("Failed to try update process: &{0}", ex.Message);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Wraps a value in double quotes using the Windows command-line escaping rules.
        /// Backslashes directly before a quote are doubled plus one, so the quote stays literal.
        /// Other backslashes are kept as they are. Trailing backslashes are doubled so the closing
        /// quote is not escaped. Examples: a\"b becomes "a\\\"b", and C:\dir\ becomes "C:\dir\\".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "\"\"";
            }

            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                backslashes = 0;
                sb.Append(c);
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }


        /// <summary>
        /// Kills each process named MSEUpdater, waiting up to 500 ms per process; a timeout is
        /// logged and the loop goes on. It returns true when there are none or all were handled,
        /// and false if any step throws, which stops the loop at that process.
        /// </summary>
        public static bool KillUpdater()
        {
            try
            {
                Process[] processes = Process.GetProcessesByName("MSEUpdater");
                if (processes != null)
                {
                    if (processes.Length > 0)
                    {

                        foreach (Process _Proc in processes)
                        {
                            _Proc.Kill();

                            if (!_Proc.WaitForExit(500))
                            {
                                AppLog.Error("Updater Exit Timeout.");
                            }

                            _Proc.Close();
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLog.Error("Failed to kill updater {0}", ex.Message);
            }

            return false;
        }


        /// <summary>
        /// Makes sure update\mseupdater.exe is a current copy. The existing copy is kept only when
        /// its product version matches the assembly's and its creation time matches that of
        /// mseupdater.exe beside the assembly. Otherwise it is deleted and copied again from beside
        /// the assembly. The method returns false only when the copy fails.
        /// </summary>
        private static bool ExistSameUpdater()
        {
            string messengerFullPath = Assembly.GetExecutingAssembly().Location;

            string messengerPath = Path.GetDirectoryName(messengerFullPath);
            string updateRoot = Path.Combine(messengerPath, "update");
            string updaterFullPath = Path.Combine(updateRoot, "mseupdater.exe");

            string previousUpdaterBackupFullPath = Path.Combine(messengerPath, "mseupdater.exe");

            if (File.Exists(updaterFullPath))
            {
                try
                {
                    if (String.Compare(FileVersionInfo.GetVersionInfo(messengerFullPath).ProductVersion,
                                       FileVersionInfo.GetVersionInfo(updaterFullPath).ProductVersion, true) == 0)
                    {
                        if (new System.IO.FileInfo(previousUpdaterBackupFullPath).CreationTime == new System.IO.FileInfo(updaterFullPath).CreationTime)
                        {                            
                            return true;
                        }
                    }

                    // A failed delete is logged by the catch below, and the overwriting copy is
                    // still attempted.
                    File.Delete(updaterFullPath);
                }
                catch (Exception ex)
                {
                    AppLog.Error("Failed to compare updaters. {0}", ex.Message);
                }
            }

            try
            {
                if (!Directory.Exists(updateRoot))
                {
                    DirectoryInfo retDirInfo = Directory.CreateDirectory(updateRoot);
                }
                // The copy overwrites any existing file at the target.
                File.Copy(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "mseupdater.exe"), updaterFullPath, true);

            }
            catch (Exception ex)
            {
                AppLog.Error("Failed to copy messenger updator from {0}", ex.Message);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Checks only that the updater file exists, not its version.
        /// </summary>
        private static bool IsUpdaterExists()
        {
            string messengerFullPath = Assembly.GetExecutingAssembly().Location;

            string messengerPath = Path.GetDirectoryName(messengerFullPath);
            string updateRoot = Path.Combine(messengerPath, "update");
            string updaterFullPath = Path.Combine(updateRoot, "mseupdater.exe");

            if (File.Exists(updaterFullPath))
            {
                return true;
            }

            return false;
        }

    }
}
