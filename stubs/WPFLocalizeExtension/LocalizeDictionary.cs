// Stand-in for the WPFLocalizeExtension library (not served here): the culture and the lookup that
// 020_Xpress calls, over the program's own Strings resources (the entry assembly's *.Strings.resources).
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary
    {
        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        private ResourceManager _resources;

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;

        /// <summary>The text for the key in the culture, or the key itself when there is none.</summary>
        public object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture)
        {
            if (_resources == null)
            {
                var assembly = Assembly.GetEntryAssembly();
                var name = assembly?.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(".Strings.resources"));
                if (name == null) return key;
                _resources = new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly);
            }
            return _resources.GetObject(key, culture) ?? key;
        }
    }
}
