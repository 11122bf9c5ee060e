/*
 * Keeps a process-wide, lock-guarded map of display names and stores it in a file for each domain
 * and user under the roaming application data folder. LoadCache must run first: it sets the file
 * path and user id, clears the map and refills it from the file, decrypting each line with the
 * user id. AddDisplayName and GetDisplayName work on the map in memory. SaveCache rewrites the
 * file from the map, encrypting with the same id, and errors on load or save are swallowed.
 */
namespace evlaVo.Messenger.SquareApi
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using evlaVo.Messenger.Utility.Log;
    using Presence2;

    public static class DisplayNameCache
    {
        /// <summary>
        /// Guards every read and write of cache, so concurrent callers see a consistent map.
        /// </summary>
        private static object cacheLock;

        private static Dictionary<string, string> cache;

        private static string appDataFilePath;

        private static string diskCacheDirectory;

        private static string diskCacheFileName;

        /// <summary>
        /// Holds the user id, which SaveCache uses as the encryption key, so a saved file decrypts
        /// on the next LoadCache for that user.
        /// </summary>
        private static string DataFileKey;

        /// <summary>
        /// Joins key and value into one plaintext line; on load an entry is kept only if it splits
        /// into exactly two parts, so a key or value containing this character is dropped.
        /// </summary>
        private const char SeperatorKey = '↑';

        static DisplayNameCache()
        {
            cacheLock = new object();
            cache = new Dictionary<string, string>();
            appDataFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringResources.ReadPrefixedString(3882));
        }

        private static void SetCurrentDomainInfo(string domain, string epUserId)
        {
            DataFileKey = epUserId;
            diskCacheDirectory = Path.Combine(appDataFilePath, domain);
            diskCacheFileName = Path.Combine(diskCacheDirectory, epUserId + StringResources.ReadPrefixedString(51175));
        }

        public static void LoadCache(string currentDomain, string epUserId)
        {
            try
            {
                SetCurrentDomainInfo(currentDomain, epUserId);
                lock (cacheLock)
                {
                    cache.Clear();
                }

                if (File.Exists(diskCacheFileName))
                {
                    string[] lines = File.ReadAllLines(diskCacheFileName);
                    foreach (string line in lines)
                    {
                        // Lines that do not decrypt to text holding the separator are skipped
                        // rather than ending the load.
                        string decrypted = EntryCrypto.Decrypt(line, epUserId);
                        if (decrypted != null && decrypted.IndexOf(SeperatorKey) != -1)
                        {
                            string[] parts = decrypted.Split(new char[] { SeperatorKey });
                            if (parts.Length == 2)
                            {
                                lock (cacheLock)
                                {
                                    cache[parts[0]] = parts[1];
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        internal static void SaveCache()
        {
            try
            {
                DirectoryInfo directory = new DirectoryInfo(diskCacheDirectory);
                if (!directory.Exists)
                {
                    try
                    {
                        Directory.CreateDirectory(diskCacheDirectory);
                    }
                    catch (Exception ex)
                    {
                        AppLog.Debug(ex.ToString());
                        return;
                    }
                }

                if (string.IsNullOrEmpty(diskCacheFileName))
                {
                    return;
                }

                // Passing false replaces the previous file, so it holds exactly the current map.
                using (StreamWriter writer = new StreamWriter(diskCacheFileName, false))
                {
                    StringBuilder builder = new StringBuilder();
                    lock (cacheLock)
                    {
                        foreach (KeyValuePair<string, string> entry in cache)
                        {
                            builder.Append(entry.Key).Append(SeperatorKey).Append(entry.Value);
                            writer.WriteLine(EntryCrypto.Encrypt(builder.ToString(), DataFileKey));
                            // Clears the builder so the next entry does not carry the previous key
                            // and value.
                            builder.Length = 0;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        internal static void AddDisplayName(string key, string value)
        {
            lock (cacheLock)
            {
                cache[key] = value;
            }
        }

        internal static string GetDisplayName(string key)
        {
            lock (cacheLock)
            {
                string value = string.Empty;
                // On a miss, TryGetValue sets value to null, so unknown keys return null.
                cache.TryGetValue(key, out value);
                return value;
            }
        }
    }
}
