/*
 * Holds the rows of text files, keyed by path. Initialize registers an empty table for a path,
 * LoadAll later fills every registered table line by line from its file, and
 * CandidateLookup.Search then scans those rows.
 */
using System.Collections.Generic;
using System.IO;

namespace Elvitra.Search
{
    /// <summary>
    /// One table of rows per config file, one row a line of the file.
    /// </summary>
    public static class TableRegistry
    {
        internal static Dictionary<string, List<TableRow>> Tables { get; } = new Dictionary<string, List<TableRow>>();

        public static void Initialize(string path, int capacity)
        {
            Tables[path] = new List<TableRow>(capacity);
        }

        public static void LoadAll()
        {
            foreach (var table in Tables)
            {
                // Clearing first means a repeated LoadAll replaces the rows instead of appending
                // duplicates.
                table.Value.Clear();
                var reader = new StringReader(FileTextStore.ReadFileText(table.Key));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // ItemIndex is taken before the add, so it is the line's zero-based position.
                    table.Value.Add(new TableRow { ItemIndex = table.Value.Count, Text = line });
                }
            }
        }
    }
}
