/*
 * Two settable data holders: a byte-keyed string map and a 39-element slot array.
 */
using System.Collections.Generic;

    public class LabelCatalog
    {
        public Dictionary<byte, string> Labels { get; set; } = new Dictionary<byte, string>();
    }

    public class SlotBoard
    {
        public Slot31[] Slots { get; set; } = new Slot31[39];
    }
