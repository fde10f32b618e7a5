// Stands in for Telerik.Windows.Documents.Lists (Telerik UI for WPF): the default bulleted and
// numbered list styles, one style per level with the formatting of the level's marker.
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Documents.Model.Styles;

namespace Telerik.Windows.Documents.Lists
{
    public class ListLevelStyle
    {
        public SpanProperties SpanProperties { get; } = new SpanProperties { FontSize = 11 };
    }

    public class ListStyle
    {
        internal ListStyle(int levels)
        {
            Levels = Enumerable.Range(0, levels).Select(i => new ListLevelStyle()).ToList();
        }

        public IList<ListLevelStyle> Levels { get; }
    }

    public static class DefaultListStyles
    {
        public static ListStyle Bulleted { get; } = new ListStyle(9);

        public static ListStyle Numbered { get; } = new ListStyle(9);
    }
}
