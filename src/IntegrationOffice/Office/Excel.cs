/*
 * Integer values of Excel object-model enumeration members, passed as plain ints when driving
 * Excel.
 */
namespace Integration.Office {

    internal static class XlSheetType {
        public const int xlWorksheet = -4167;
        public const int xlDialogSheet = -4116;
        public const int xlChart = -4109;
        /// <summary>
        /// Both macro-sheet constants have the value 3, so a check against either one matches both.
        /// </summary>
        public const int xlExcel4MacroSheet = 3;
        public const int xlExcel4IntlMacroSheet = 3;
    }

    internal static class XlSheetVisibility {
        public const int xlSheetVisible = -1;
    }

    internal static class XlAutoFilterOperator {
        public const int xlAnd = 1;
    }
}
