using System.Collections.Generic;
using System.IO;
using System.Text;

namespace App
{
    /// <summary>Reads the game's separated text files (localisation, map definitions, mod files).</summary>
    internal static class CsvFile
    {
        /// <summary>One row a line, its fields trimmed. A null encoding reads the system's default.</summary>
        internal static List<string[]> Parse(string path, char separator, Encoding encoding)
        {
            List<string[]> rows = new List<string[]>();
            foreach (string line in File.ReadAllLines(path, encoding ?? Encoding.Default))
            {
                string[] fields = line.Split(separator);
                for (int i = 0; i < fields.Length; i++)
                    fields[i] = fields[i].Trim();
                rows.Add(fields);
            }
            return rows;
        }

        /// <summary>
        /// Adds the file's rows to rows (a new dictionary when null), keyed by their first field; a
        /// later row with the same key replaces the earlier one.
        /// </summary>
        internal static Dictionary<string, string[]> Load(string path, char separator, Dictionary<string, string[]> rows)
        {
            rows = rows ?? new Dictionary<string, string[]>();
            foreach (string[] row in Parse(path, separator, null))
            {
                if (row[0].Length > 0)
                    rows[row[0]] = row;
            }
            return rows;
        }
    }
}
