namespace Elvitra.Search
{
    public class TableRow
    {
        /// <summary>
        /// The line's position in its file, and so the item's position in the JSON list.
        /// </summary>
        public int ItemIndex { get; set; }
        public string Text { get; set; }
    }
}
