using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Elvitra.Search
{
    /// <summary>
    /// The registration entries ("first|second" lines), kept per key, the window title.
    /// </summary>
    public static class ClassificationCache
    {
        public static ResolverCallback ResolveDescription;

        private static readonly Dictionary<string, string> entryFiles = new Dictionary<string, string>();
        private static readonly Dictionary<string, List<string[]>> entries = new Dictionary<string, List<string[]>>();

        public static void LoadEntries(string key, string path)
        {
            entryFiles[key] = path;
            var list = new List<string[]>();
            if (File.Exists(path))
            {
                var reader = new StringReader(FileTextStore.ReadFileText(path));
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    list.Add(line.Split('|'));
                }
            }
            entries[key] = list;
        }

        /// <summary>
        /// The new entry goes first, and all entries are written back to the key's file.
        /// </summary>
        public static void AddEntry(string key, string first, string second)
        {
            entries[key].Insert(0, new[] { first, second });
            FileTextStore.WriteFileText(entryFiles[key],
                string.Join("\n", entries[key].Select(entry => string.Join("|", entry))));
        }

        /// <summary>
        /// The first entry's second part must equal the description resolved for the key and its
        /// first part.
        /// </summary>
        public static bool VerifyFirstEntry(string key)
        {
            List<string[]> list;
            return entries.TryGetValue(key, out list) && list.Count > 0
                && list[0][1] == ResolveDescription(key + list[0][0]);
        }
    }
}
