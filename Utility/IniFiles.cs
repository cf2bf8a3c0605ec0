/*
 * Reads and writes single key=value entries in an INI-style text file at
 * ApplicationSettings.iniPathInstrument. Each call loads the whole file as a list of lines, finds
 * the section header with FindSection, bounds the section with SectionEnd, and looks for the key
 * only inside those bounds with FindKey. Writes then rewrite the entire file. Section and key
 * names match regardless of case and surrounding whitespace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Utility
{
    // The instrument INI at ApplicationSettings.iniPathInstrument, read and written as plain text.
    public static class IniFiles
    {
        public static string ReadInstrumentIni(string section, string key)
        {
            if (!File.Exists(ApplicationSettings.iniPathInstrument))
            {
                return null;
            }
            List<string> lines = File.ReadAllLines(ApplicationSettings.iniPathInstrument).ToList();
            int start = FindSection(lines, section);
            if (start < 0)
            {
                return null;
            }
            // The search stops at the next header, so the same key in a later section is never
            // matched.
            int line = FindKey(lines, start, SectionEnd(lines, start), key);
            if (line < 0)
            {
                return null;
            }
            // The value is everything after the first '=' with whitespace trimmed: " Level = a=b "
            // gives "a=b".
            return lines[line].Substring(lines[line].IndexOf('=') + 1).Trim();
        }

        // A null key removes the whole section.
        public static void WriteInstrumentIni(string section, string key, string value)
        {
            string path = ApplicationSettings.iniPathInstrument;
            List<string> lines = File.Exists(path) ? File.ReadAllLines(path).ToList() : new List<string>();
            int start = FindSection(lines, section);
            if (key == null)
            {
                if (start >= 0)
                {
                    lines.RemoveRange(start, SectionEnd(lines, start) - start);
                }
            }
            else if (start < 0)
            {
                // A missing section is appended at the end of the file, holding just this key.
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            else
            {
                int end = SectionEnd(lines, start);
                int line = FindKey(lines, start, end, key);
                if (line >= 0)
                {
                    lines[line] = key + "=" + value;
                }
                else
                {
                    // Inserting at the section end puts the key after any blank or other lines
                    // left in the section, just before the next header.
                    lines.Insert(end, key + "=" + value);
                }
            }
            File.WriteAllLines(path, lines);
        }

        private static int FindSection(List<string> lines, string section)
        {
            // Only the first matching header counts, and -1 means there is none.
            return lines.FindIndex(l => string.Equals(l.Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase));
        }

        // The index after the section's last line.
        private static int SectionEnd(List<string> lines, int start)
        {
            int end = start + 1;
            // Any line whose first non-blank character is '[' ends the section.
            while (end < lines.Count && !lines[end].TrimStart().StartsWith("["))
            {
                end++;
            }
            return end;
        }

        private static int FindKey(List<string> lines, int start, int end, string key)
        {
            for (int i = start + 1; i < end; i++)
            {
                int equals = lines[i].IndexOf('=');
                // Lines without '=', or starting with it, are skipped, and the first match wins.
                if (equals > 0 && string.Equals(lines[i].Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
