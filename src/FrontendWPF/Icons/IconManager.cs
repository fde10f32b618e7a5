using System.Windows.Media;

namespace Frontend.WPF.Icons
{
    /// <summary>
    /// The program's icons, in sets ("common", "systems", "occurrences"): the icon of a set is the
    /// host's resource keyed "set/name" followed by the variant; null when the host has none.
    /// </summary>
    public static class IconManager
    {
        private static readonly IconHelper Icons = new IconHelper();

        public static ImageSource GetImage(string set, string name) => Icons.GetIcon(set + "/" + name);

        public static ImageSource GetCommonImage(string name) => GetImage("common", name);

        public static ImageSource GetSystemImage(string name, string variant) => GetImage("systems", name + variant);

        public static ImageSource GetOccurrenceImage(string name, string variant) => GetImage("occurrences", name + variant);
    }
}
