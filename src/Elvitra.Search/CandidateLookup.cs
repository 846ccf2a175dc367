using System;
using System.Collections.Generic;
using System.Linq;

namespace Elvitra.Search
{
    public static class CandidateLookup
    {
        private static string tablePath;
        private static int matchLimit;
        private static bool matchCase;

        /// <summary>
        /// Chooses the registered table that later searches read, and their options.
        /// </summary>
        public static void Open(string path, int maxMatches, bool caseSensitive)
        {
            tablePath = path;
            matchLimit = maxMatches;
            matchCase = caseSensitive;
        }

        /// <summary>
        /// Unregistered, a single match with Index -1; otherwise every row holding each
        /// space-separated term of the query, in row order, at most maxMatches.
        /// </summary>
        public static List<CandidateMatch> Search(string key, string query)
        {
            var matches = new List<CandidateMatch>();
            if (!ClassificationCache.VerifyFirstEntry(key))
            {
                matches.Add(new CandidateMatch { Index = -1 });
                return matches;
            }
            var comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var terms = query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var row in TableRegistry.Tables[tablePath])
            {
                if (matches.Count == matchLimit)
                {
                    break;
                }
                if (terms.All(term => row.Text.IndexOf(term, comparison) >= 0))
                {
                    matches.Add(new CandidateMatch { Index = matches.Count, Target = row });
                }
            }
            return matches;
        }

        public static string Describe(string text)
        {
            return CipherUtil.ComputeHash(text + HardwareId.GetMachineKey());
        }
    }
}
