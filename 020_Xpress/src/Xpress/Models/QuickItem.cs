using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Torlatec.ClientTools.DataModel;
using Xpress.Util;

namespace Xpress.Models
{
    /// <summary>
    /// One button of the quick-item layout, stored as JSON in the branch settings. Product is
    /// looked up from Item after loading and is not stored. The shown values (Text and its colours)
    /// tell of a change, so an edit shows at once on the editors and the sale screen.
    /// </summary>
    public class QuickItem : INotifyPropertyChanged
    {
        private string text, color, textColor;
        public event PropertyChangedEventHandler PropertyChanged;

        public int Position { get; set; }
        public string Item { get; set; }
        [JsonIgnore]
        public InvItemClient Product { get; set; }
        public string Text { get => text; set => this.MutateVerbose(ref text, value, e => PropertyChanged?.Invoke(this, e)); }
        public string Color { get => color; set => this.MutateVerbose(ref color, value, e => PropertyChanged?.Invoke(this, e)); }
        public string TextColor { get => textColor; set => this.MutateVerbose(ref textColor, value, e => PropertyChanged?.Invoke(this, e)); }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
    }

    /// <summary>A named page of quick items; ChosenCategory marks the one shown. Its name and choice tell of a change.</summary>
    public class Category : INotifyPropertyChanged
    {
        private string name;
        private bool chosenCategory;
        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get => name; set => this.MutateVerbose(ref name, value, e => PropertyChanged?.Invoke(this, e)); }
        public bool ChosenCategory { get => chosenCategory; set => this.MutateVerbose(ref chosenCategory, value, e => PropertyChanged?.Invoke(this, e)); }
        public List<QuickItem> QuickItems { get; set; } = new List<QuickItem>();
    }
}
