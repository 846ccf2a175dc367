namespace Elvitra.Search
{
    public class CandidateMatch
    {
        /// <summary>
        /// The match's place in the result; -1 for the single match of an unregistered search.
        /// </summary>
        public int Index { get; set; }
        public TableRow Target { get; set; }
    }
}
