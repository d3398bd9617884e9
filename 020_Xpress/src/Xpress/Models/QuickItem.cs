using System.Collections.Generic;
using Newtonsoft.Json;
using Torlatec.ClientTools.DataModel;

namespace Xpress.Models
{
    /// <summary>
    /// One button of the quick-item layout, stored as JSON in the branch settings. Product is
    /// looked up from Item after loading and is not stored.
    /// </summary>
    public class QuickItem
    {
        public int Position { get; set; }
        public string Item { get; set; }
        [JsonIgnore]
        public InvItemClient Product { get; set; }
        public string Text { get; set; }
        public string Color { get; set; }
        public string TextColor { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
    }

    /// <summary>A named page of quick items; ChosenCategory marks the one shown.</summary>
    public class Category
    {
        public string Name { get; set; }
        public bool ChosenCategory { get; set; }
        public List<QuickItem> QuickItems { get; set; } = new List<QuickItem>();
    }
}
