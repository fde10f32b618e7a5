/*
 * Integer values of Word object-model enumeration members, passed as plain ints when driving Word.
 */
namespace Integration.Office
{
    internal static class WdAutoFitBehavior {
        /// <summary>
        /// Fixed keeps the table widths as they are, and content sizes columns to their text.
        /// </summary>
        public const int wdAutoFitFixed = 0x0;
        public const int wdAutoFitContent = 0x1;
    }

    internal static class WdCollapseDirection {
        public const int wdCollapseEnd = 0x0;
    }

    internal static class WdDefaultTableBehavior {
        public const int wdWord8TableBehavior = 0x0;
        /// <summary>
        /// Default table behavior values; the default for new tables differs between the two.
        /// </summary>
        public const int wdWord9TableBehavior = 0x1;
    }

    internal static class WdHeaderFooterIndex {
        public const int wdHeaderFooterPrimary = 0x1;
    }

    internal static class WdTableFieldSeparator {
        public const int wdSeparateByTabs = 0x1;
    }
}
