// INI file access with the semantics of the Win32 profile functions, in managed code so it
// also works where kernel32 is absent.
namespace evlaVo.Messenger.SquareApi.Util
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public static class KernalUtil
    {
        private static readonly object sync = new object();

        // Copies the value (or def) into retVal, cut to size - 1 characters; returns its length.
        public static int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath)
        {
            string value = def ?? string.Empty;
            lock (sync)
            {
                List<string> lines = ReadLines(filePath);
                int index = FindKey(lines, section, key, out int sectionEnd);
                if (index >= 0)
                {
                    value = lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
                }
            }

            if (value.Length > size - 1)
            {
                value = value.Substring(0, Math.Max(0, size - 1));
            }

            retVal.Clear().Append(value);
            return value.Length;
        }

        // Sets the key in the section, adding either when missing; returns 0 on failure.
        public static long WritePrivateProfileString(string section, string key, string val, string filePath)
        {
            try
            {
                lock (sync)
                {
                    List<string> lines = ReadLines(filePath);
                    int index = FindKey(lines, section, key, out int sectionEnd);
                    string line = key + "=" + val;
                    if (index >= 0)
                    {
                        lines[index] = line;
                    }
                    else if (sectionEnd >= 0)
                    {
                        lines.Insert(sectionEnd, line);
                    }
                    else
                    {
                        lines.Add("[" + section + "]");
                        lines.Add(line);
                    }

                    string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
                    Directory.CreateDirectory(folder);
                    File.WriteAllLines(filePath, lines, Encoding.UTF8);
                }

                return 1L;
            }
            catch (IOException)
            {
                return 0L;
            }
            catch (UnauthorizedAccessException)
            {
                return 0L;
            }
        }

        private static List<string> ReadLines(string filePath)
        {
            return File.Exists(filePath) ? new List<string>(File.ReadAllLines(filePath, Encoding.UTF8)) : new List<string>();
        }

        // The line index of key in section, or -1; sectionEnd is the index after the section's
        // last key line, or -1 when the section is missing.
        private static int FindKey(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        sectionEnd = i + 1;
                    }

                    continue;
                }

                if (!inSection)
                {
                    continue;
                }

                if (line.Length > 0)
                {
                    sectionEnd = i + 1;
                }

                int equals = line.IndexOf('=');
                if (equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
