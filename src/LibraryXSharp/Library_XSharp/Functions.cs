using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using VO;
using XSharp;

namespace Library_XSharp
{
    /// <summary>
    /// The library's global functions: values read from the database or Excel, X# array and
    /// string helpers, formatting, and the message boxes and cursors of the VO windows.
    /// </summary>
    public static partial class Functions
    {
        /// <summary>
        /// The last id handed to a menu or toolbar item; the callers count it up. Generated ids start
        /// above 2048: TdbViewWindow tells its saved-search entries by ids above it.
        /// </summary>
        public static int MenuIDCounter = 2048;

        public static void DebugOutput(params __Usual[] uArgs)
        {
            var text = string.Join(" ", (uArgs ?? new __Usual[0]).Select(u => Convert.ToString(__Usual.ToObject(u), CultureInfo.InvariantCulture)));
            System.Diagnostics.Debug.WriteLine(text);
        }

        /// <summary>Writes the array's elements to the debug output, one a line.</summary>
        public static void DebugArray(__Array aArray)
        {
            for (int i = 0; aArray != null && i < aArray.Count; i++)
            {
                DebugOutput(i + 1, aArray[i]);
            }
        }

        /// <summary>Writes the current call stack to the debug output, after a DebugOutput warning.</summary>
        public static void DebugCallStack()
        {
            System.Diagnostics.Debug.WriteLine(Environment.StackTrace);
        }

        // ---------- symbols ----------
        // The field is an underscore and the symbol text in lower case.

        internal static readonly __Symbol _dbitemtabwindow = new __Symbol("DBITEMTABWINDOW");
        internal static readonly __Symbol _fixedsplitwindow = new __Symbol("FIXEDSPLITWINDOW");
        internal static readonly __Symbol _imagewindow = new __Symbol("IMAGEWINDOW");
        internal static readonly __Symbol _itemselected = new __Symbol("ITEMSELECTED");
        internal static readonly __Symbol _lastfocusedobject = new __Symbol("LASTFOCUSEDOBJECT");
        internal static readonly __Symbol _levelselected = new __Symbol("LEVELSELECTED");
        internal static readonly __Symbol _owner = new __Symbol("OWNER");
        internal static readonly __Symbol _project = new __Symbol("PROJECT");
        internal static readonly __Symbol _setfocus = new __Symbol("SETFOCUS");
        internal static readonly __Symbol _shellwindow = new __Symbol("SHELLWINDOW");
        internal static readonly __Symbol _tabcontrol = new __Symbol("TABCONTROL");
        internal static readonly __Symbol _treeitemdesc = new __Symbol("TREEITEMDESC");

        // ---------- database and Excel values ----------

        /// <summary>
        /// NULL reads as an empty string; other values as their text.
        /// </summary>
        public static string FromDBToString(__Usual uValue)
        {
            var value = __Usual.ToObject(uValue);
            switch (value)
            {
                case null:
                    return string.Empty;
                case string s:
                    return s;
                case __Date d:
                    return d.IsEmpty ? string.Empty : d.ToDateTime().ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture);
                case IFormattable f:
                    return f.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// NULL reads as 0; a number is cut to a whole number; text is parsed.
        /// </summary>
        public static int FromDBToInt(__Usual uValue)
        {
            return (int)ToLong(__Usual.ToObject(uValue));
        }

        public static uint FromDBToDword(__Usual uValue)
        {
            return unchecked((uint)ToLong(__Usual.ToObject(uValue)));
        }

        public static __Float FromDBToFloat(__Usual uValue)
        {
            return new __Float(ToDouble(__Usual.ToObject(uValue)));
        }

        /// <summary>
        /// NULL reads as 0; a number keeps its value; text is parsed.
        /// </summary>
        public static decimal FromDBToDecimal(__Usual uValue)
        {
            object value = __Usual.ToObject(uValue);
            return value is decimal d ? d : (decimal)ToDouble(value);
        }

        public static decimal FromFloatToSystemDecimal(__Float nValue)
        {
            return (decimal)(double)nValue;
        }

        /// <summary>
        /// NULL reads as false; a number as true when not 0; text as true for t/true/y/yes/1.
        /// </summary>
        public static bool FromDBToLogic(__Usual uValue)
        {
            switch (__Usual.ToObject(uValue))
            {
                case null:
                    return false;
                case bool b:
                    return b;
                case string s:
                    s = s.Trim().ToLowerInvariant();
                    return s == "t" || s == "true" || s == "y" || s == "yes" || s == "1";
                default:
                    return ToDouble(__Usual.ToObject(uValue)) != 0;
            }
        }

        /// <summary>
        /// NULL reads as the empty date.
        /// </summary>
        public static __Date FromDBToDate(__Usual uValue)
        {
            switch (__Usual.ToObject(uValue))
            {
                case __Date d:
                    return d;
                case DateTime dt:
                    return new __Date(dt.Date);
                case DateOnly d:
                    return new __Date(d.ToDateTime(TimeOnly.MinValue));
                case string s when DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed):
                    return new __Date(parsed.Date);
                default:
                    return default(__Date);
            }
        }

        /// <summary>
        /// Excel gives numbers as doubles: a whole number reads without decimals ("12", not "12.0").
        /// </summary>
        public static string FromExcelToString(__Usual uValue)
        {
            var value = __Usual.ToObject(uValue);
            switch (value)
            {
                case null:
                    return string.Empty;
                case string s:
                    return s.Trim();
                case double d:
                    return d.ToString("0.###############", CultureInfo.CurrentCulture);
                default:
                    return FromDBToString(uValue).Trim();
            }
        }

        public static int FromExcelToInt(__Usual uValue)
        {
            var value = __Usual.ToObject(uValue);
            if (value is string s)
            {
                return double.TryParse(s.Trim(), NumberStyles.Any, CultureInfo.CurrentCulture, out var d) ? (int)Math.Round(d) : 0;
            }

            return (int)Math.Round(ToDouble(value));
        }

        private static long ToLong(object value)
        {
            switch (value)
            {
                case null:
                    return 0;
                case bool b:
                    return b ? 1 : 0;
                case string s:
                    return long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l : (long)ToDouble(s);
                case IConvertible c:
                    return (long)Math.Truncate(c.ToDouble(CultureInfo.InvariantCulture));
                default:
                    return 0;
            }
        }

        private static double ToDouble(object value)
        {
            switch (value)
            {
                case null:
                    return 0;
                case bool b:
                    return b ? 1 : 0;
                case string s:
                    return double.TryParse(s.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? d : 0;
                case IConvertible c:
                    return c.ToDouble(CultureInfo.InvariantCulture);
                default:
                    return 0;
            }
        }

        // ---------- strings ----------

        /// <summary>
        /// Exact comparison; NULL equals only NULL.
        /// </summary>
        public static bool StrEquals(string c1, string c2)
        {
            return string.Equals(c1, c2, StringComparison.Ordinal);
        }

        /// <summary>
        /// Exact comparison where NULL and the empty string are the same.
        /// </summary>
        public static bool StrEqualsNulls(string c1, string c2)
        {
            return string.Equals(c1 ?? string.Empty, c2 ?? string.Empty, StringComparison.Ordinal);
        }

        /// <summary>
        /// Puts the arguments in place of %1, %2, ... in the text.
        /// </summary>
        public static string StringMerge(string cText, params __Usual[] uArgs)
        {
            return StringMergeArray(cText, new __Array(uArgs ?? new __Usual[0]));
        }

        public static string StringMergeArray(string cText, __Array aArgs)
        {
            if (cText == null || aArgs == null)
            {
                return cText;
            }

            var result = new StringBuilder();
            for (var i = 0; i < cText.Length; i++)
            {
                if (cText[i] == '%' && i + 1 < cText.Length && char.IsDigit(cText[i + 1]))
                {
                    var j = i + 1;
                    while (j < cText.Length && char.IsDigit(cText[j]))
                    {
                        j++;
                    }

                    var n = int.Parse(cText.Substring(i + 1, j - i - 1), CultureInfo.InvariantCulture);
                    if (n >= 1 && n <= aArgs.Length)
                    {
                        result.Append(ToText(aArgs[n - 1]));
                        i = j - 1;
                        continue;
                    }
                }

                result.Append(cText[i]);
            }

            return result.ToString();
        }

        /// <summary>
        /// Adds the text after a comma; an empty start or an empty addition gives no comma.
        /// </summary>
        public static string AppendTextWithComma(string cText, string cAppend)
        {
            if (string.IsNullOrEmpty(cAppend))
            {
                return cText ?? string.Empty;
            }

            return string.IsNullOrEmpty(cText) ? cAppend : cText + ", " + cAppend;
        }

        /// <summary>
        /// Doubles each ampersand so a menu or label shows it instead of underlining the next letter.
        /// </summary>
        public static string EscapeAmpersand(string cText)
        {
            return cText?.Replace("&", "&&");
        }

        /// <summary>
        /// Doubles each single quote so the text can stand inside a quoted SQL literal.
        /// </summary>
        public static string EscapeSqlText(string cText)
        {
            return cText?.Replace("'", "''");
        }

        /// <summary>
        /// The text as HTML: special characters escaped, line breaks as &lt;br&gt;.
        /// </summary>
        public static string Text2Html(string cText)
        {
            if (string.IsNullOrEmpty(cText))
            {
                return string.Empty;
            }

            return System.Net.WebUtility.HtmlEncode(cText).Replace("\r\n", "<br>").Replace("\n", "<br>");
        }

        private static string ToText(__Usual u)
        {
            var value = __Usual.ToObject(u);
            switch (value)
            {
                case null:
                    return string.Empty;
                case string s:
                    return s;
                case IFormattable f:
                    return f.ToString(null, CultureInfo.CurrentCulture);
                default:
                    return value.ToString();
            }
        }

        // ---------- formatting ----------

        public static string FormatDateTimeString(DateTime dValue)
        {
            return dValue == default(DateTime) ? string.Empty : dValue.ToString("g", CultureInfo.CurrentCulture);
        }

        public static string FormatDateString(__Usual uValue)
        {
            var d = FromDBToDate(uValue);
            return d.IsEmpty ? string.Empty : d.ToDateTime().ToString("d", CultureInfo.CurrentCulture);
        }

        public static string FormatIntegerString(__Usual uValue)
        {
            return __Usual.ToObject(uValue) == null ? string.Empty : ToLong(__Usual.ToObject(uValue)).ToString("N0", CultureInfo.CurrentCulture);
        }

        public static string FormatNumberString(__Usual uValue)
        {
            return __Usual.ToObject(uValue) == null ? string.Empty : ToDouble(__Usual.ToObject(uValue)).ToString("#,##0.###", CultureInfo.CurrentCulture);
        }

        public static string FormatPriceString(__Usual uValue)
        {
            return __Usual.ToObject(uValue) == null ? string.Empty : ToDouble(__Usual.ToObject(uValue)).ToString("N2", CultureInfo.CurrentCulture);
        }

        public static string DateTimeToISOString(DateTime dValue)
        {
            return dValue.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static DateTime ISOStringToDateTime(string cValue)
        {
            return DateTime.TryParse(cValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : default(DateTime);
        }

        // ---------- arrays ----------

        /// <summary>
        /// Adds the elements of the second array to the end of the first, and returns the first.
        /// </summary>
        public static __Array AAppend(__Array aTarget, __Array aSource)
        {
            if (aTarget != null && aSource != null)
            {
                foreach (var u in aSource.ToList())
                {
                    aTarget.Add(u);
                }
            }

            return aTarget;
        }

        /// <summary>
        /// A new array of the elements of both arrays; the arrays given are not changed.
        /// </summary>
        public static __Array ArrayMerge(__Array a1, __Array a2)
        {
            var result = new __Array();
            AAppend(result, a1);
            AAppend(result, a2);
            return result;
        }

        /// <summary>
        /// Removes the element at the 1-based position; the array gets one shorter.
        /// </summary>
        public static void ARemove(__Array aArray, uint nPos)
        {
            if (aArray != null && nPos >= 1 && nPos <= aArray.Length)
            {
                aArray.RemoveAt((int)nPos - 1);
            }
        }

        public static __Array ToVoArray(this IEnumerable items)
        {
            var result = new __Array();
            if (items != null)
            {
                foreach (var item in items)
                {
                    result.Add(new __Usual(item));
                }
            }

            return result;
        }

        public static object[] ToDotNetArray(this __Array aArray)
        {
            return aArray == null ? new object[0] : aArray.Select(u => __Usual.ToObject(u)).ToArray();
        }

        public static string[] VoArray2StringArray(__Array aArray)
        {
            return aArray == null ? new string[0] : aArray.Select(u => ToText(u)).ToArray();
        }

        public static __Array StringArray2VoArray(IEnumerable<string> aStrings)
        {
            return ToVoArray(aStrings);
        }

        // ---------- files ----------

        /// <summary>
        /// A new, empty file in the temp folder with the given extension.
        /// </summary>
        public static string TempFile(string cExtension)
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + (cExtension ?? string.Empty).TrimStart('.'));
            File.WriteAllBytes(path, new byte[0]);
            return path;
        }
        // ---------- message boxes and cursors ----------

        public static void InformationBox(string cCaption, string cText, object oOwner = null)
        {
            new InfoBox(oOwner, cCaption, cText).Show();
        }

        public static void ErrorMsgBox(string cCaption, string cText, object oOwner = null)
        {
            new TextBox(oOwner, cCaption, cText, VOGUIClasses.Functions.BUTTONOKAY | VOGUIClasses.Functions.BOXICONHAND).Show();
        }

        public static bool YesNoBox(string cCaption, string cText, object oOwner = null)
        {
            return (int)new TextBox(oOwner, cCaption, cText, VOGUIClasses.Functions.BUTTONYESNO | VOGUIClasses.Functions.BOXICONQUESTIONMARK).Show() == VOGUIClasses.Functions.BOXREPLYYES;
        }

        public static bool YesNoWarningBox(string cCaption, string cText, object oOwner = null)
        {
            return (int)new TextBox(oOwner, cCaption, cText, VOGUIClasses.Functions.BUTTONYESNO | VOGUIClasses.Functions.BOXICONEXCLAMATION).Show() == VOGUIClasses.Functions.BOXREPLYYES;
        }

        public static bool OkCancelBox(string cCaption, string cText, object oOwner = null)
        {
            return (int)new TextBox(oOwner, cCaption, cText, VOGUIClasses.Functions.BUTTONOKAYCANCEL | VOGUIClasses.Functions.BOXICONQUESTIONMARK).Show() == VOGUIClasses.Functions.BOXREPLYOKAY;
        }

        /// <summary>
        /// 1 for Yes, 2 for No, 3 for Cancel (or the box closed).
        /// </summary>
        public static int YesNoCancelBox(string cCaption, string cText, object oOwner = null)
        {
            switch ((int)new TextBox(oOwner, cCaption, cText, VOGUIClasses.Functions.BUTTONYESNOCANCEL | VOGUIClasses.Functions.BOXICONQUESTIONMARK).Show())
            {
                case VOGUIClasses.Functions.BOXREPLYYES:
                    return 1;
                case VOGUIClasses.Functions.BOXREPLYNO:
                    return 2;
                default:
                    return 3;
            }
        }

        /// <summary>The wait (normal) cursor of the Windows desktop; none where no Windows desktop runs.</summary>
        public static void ShowWaitCursor()
        {
            if (OperatingSystem.IsWindows())
                SetCursor(LoadCursor(IntPtr.Zero, VOWin32APILibrary.Functions.IDC_WAIT));
        }

        public static void ShowNormalCursor()
        {
            if (OperatingSystem.IsWindows())
                SetCursor(LoadCursor(IntPtr.Zero, VOWin32APILibrary.Functions.IDC_ARROW));
        }

        // ---------- windows and controls ----------

        /// <summary>
        /// The handle of the WPF client's main window, the parent of the legacy windows opened
        /// from the shell (zero when no client application runs).
        /// </summary>
        public static IntPtr GetWpfMainWindowHandler()
        {
            return Frontend.Infrastructure.GaltenixClient.Current?.MainWindowHandle ?? IntPtr.Zero;
        }

        /// <summary>
        /// Centres the window (first argument) over the window given as sixth argument, else over
        /// its owner, else on the screen.
        /// </summary>
        public static void CenterWin(params __Usual[] uArgs)
        {
            var oWin = uArgs != null && uArgs.Length >= 1 ? __Usual.ToObject(uArgs[0]) as Window : null;
            if (oWin == null)
            {
                return;
            }

            var oParent = (uArgs.Length >= 6 ? __Usual.ToObject(uArgs[5]) as Window : null) ?? __Usual.ToObject(oWin.Owner) as Window;
            if (oParent == null)
            {
                oWin.Center();
                return;
            }

            oWin.Origin = new Point(oParent.Origin.X + (oParent.Size.Width - oWin.Size.Width) / 2, oParent.Origin.Y + (oParent.Size.Height - oWin.Size.Height) / 2);
        }

        public static bool Control_IsDisabled(Control oControl)
        {
            return !oControl.IsEnabled();
        }

        public static bool Control_IsEnabled(Control oControl)
        {
            return oControl.IsEnabled();
        }

        private const uint DM_SETDEFID = 0x0401;

        /// <summary>
        /// Makes the push button with the given id the one Enter presses.
        /// </summary>
        public static void DialogWindow_ChangeDefaultPB(DialogWindow oDialog, int nId)
        {
            VOWin32APILibrary.Functions.SendMessage(oDialog.Handle(), DM_SETDEFID, (uint)nId, 0);
        }

        /// <summary>
        /// Leaves the dialog without a push button that Enter presses.
        /// </summary>
        public static void DialogWindow_RemoveDefaultPB(DialogWindow oDialog)
        {
            VOWin32APILibrary.Functions.SendMessage(oDialog.Handle(), DM_SETDEFID, 0, 0);
        }

        /// <summary>
        /// The size the text takes in the font.
        /// </summary>
        public static Dimension GetDisplayTextSize(string cText, Font oFont)
        {
            return new Window { Font = oFont }.SizeText(cText);
        }

        /// <summary>
        /// A brush of the Windows system colour with the given index (COLOR_...).
        /// </summary>
        public static Brush GetSysBrush(uint nColor)
        {
            return new Brush(new Color(GetSysColor((int)nColor)));
        }

        private const uint LVIF_STATE = 0x0008;
        private const uint LVIS_SELECTED = 0x0002;

        /// <summary>
        /// True when the list view change the event tells of (LVN_ITEMCHANGED) is a change of the
        /// item's selection.
        /// </summary>
        public static unsafe bool ListViewItemEvent_SelectionChanged(Event oEvent)
        {
            if (oEvent == null || oEvent.lParam == 0)
            {
                return false;
            }

            var pInfo = (NMLISTVIEW*)oEvent.lParam;
            return (pInfo->uChanged & LVIF_STATE) != 0 && ((pInfo->uNewState ^ pInfo->uOldState) & LVIS_SELECTED) != 0;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NMLISTVIEW
        {
            public IntPtr hwndFrom;
            public UIntPtr idFrom;
            public uint code;
            public int iItem;
            public int iSubItem;
            public uint uNewState;
            public uint uOldState;
            public uint uChanged;
        }

        // ---------- tree views ----------

        /// <summary>
        /// Every item of the tree, parents before their children.
        /// </summary>
        public static __Array TreeView_AsArray(TreeView oTreeView)
        {
            var aItems = new __Array();
            AddTreeItems(oTreeView, oTreeView.GetRootItem(), aItems);
            return aItems;
        }

        private static void AddTreeItems(TreeView oTreeView, TreeViewItem oItem, __Array aItems)
        {
            for (; oItem != null; oItem = oTreeView.GetNextSiblingItem(oItem))
            {
                aItems.Add(oItem);
                AddTreeItems(oTreeView, oTreeView.GetFirstChildItem(oItem), aItems);
            }
        }

        /// <summary>
        /// Moves oItem with all its children under the item symNewParent: the subtree is taken out
        /// and added again below the new parent, children after their parents.
        /// </summary>
        public static void TreeView_MoveItem(TreeView oTreeView, __Symbol symNewParent, TreeViewItem oItem)
        {
            var aSubTree = new System.Collections.Generic.List<(object, TreeViewItem)>();
            CollectSubTree(oTreeView, oItem, aSubTree);
            oTreeView.DeleteItem(oItem);
            oTreeView.AddItem(symNewParent, oItem);
            foreach (var (oParentName, oChild) in aSubTree)
            {
                oTreeView.AddItem(oParentName, oChild);
            }
        }

        private static void CollectSubTree(TreeView oTreeView, TreeViewItem oParent, System.Collections.Generic.List<(object, TreeViewItem)> aSubTree)
        {
            for (var oChild = oTreeView.GetFirstChildItem(oParent); oChild != null; oChild = oTreeView.GetNextSiblingItem(oChild))
            {
                aSubTree.Add((oParent.NameSym, oChild));
                CollectSubTree(oTreeView, oChild, aSubTree);
            }
        }

        public static bool TreeView_ItemChecked(TreeView oTreeView, __Symbol symItem)
        {
            var oItem = oTreeView.GetItemAttributes(symItem);
            return oItem != null && oItem.Checked;
        }

        public static void TreeView_SetItemChecked(TreeView oTreeView, __Symbol symItem)
        {
            var oItem = oTreeView.GetItemAttributes(symItem);
            if (oItem != null)
            {
                oItem.Checked = true;
                oTreeView.SetItemAttributes(oItem);
            }
        }

        /// <summary>
        /// The first item, from oItem on in tree order, whose text holds cText (any case). When
        /// oLast is given, the search starts after it (oLast is then cleared on the way).
        /// </summary>
        public static TreeViewItem TreeViewItem_FindNext(TreeViewItem oItem, string cText, ref TreeViewItem oLast)
        {
            for (; oItem != null; oItem = oItem.TreeViewControl.GetNextSiblingItem(oItem))
            {
                if (oLast == null)
                {
                    if ((oItem.TextValue ?? string.Empty).IndexOf(cText ?? string.Empty, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        return oItem;
                    }
                }
                else if (oItem == oLast)
                {
                    oLast = null;
                }

                var oFound = TreeViewItem_FindNext(oItem.TreeViewControl.GetFirstChildItem(oItem), cText, ref oLast);
                if (oFound != null)
                {
                    return oFound;
                }
            }

            return null;
        }

        // ---------- icons and file types ----------

        /// <summary>
        /// An icon of this program's resources (018), by number.
        /// </summary>
        public static Icon GetIcon(uint nId, int nSize)
        {
            return new Icon(new ResourceID(nId, Marshal.GetHINSTANCE(typeof(Resources.Functions).Module)), __Usual._NIL, nSize, nSize);
        }

        private const uint SHGFI_ICON = 0x100;
        private const uint SHGFI_TYPENAME = 0x400;
        private const uint SHGFI_EXETYPE = 0x2000;
        private const uint SHGFI_LARGEICON = 0x0;
        private const uint SHGFI_SMALLICON = 0x1;
        private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
        private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

        /// <summary>
        /// The icon Windows shows for files of the pattern ("*.pdf"); an empty one where no Windows desktop runs.
        /// </summary>
        public static Icon GetAssociatedIcon(string cPattern, bool lLarge)
        {
            var info = new SHFILEINFO();
            if (OperatingSystem.IsWindows())
                SHGetFileInfo(cPattern, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (lLarge ? SHGFI_LARGEICON : SHGFI_SMALLICON));
            return new Icon(info.hIcon);
        }

        /// <summary>
        /// The name Windows gives the file's type ("PDF Document"); none where no Windows desktop runs.
        /// </summary>
        public static string GetFileType(string cFileName)
        {
            var info = new SHFILEINFO();
            if (OperatingSystem.IsWindows())
                SHGetFileInfo(cFileName, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), SHGFI_TYPENAME | SHGFI_USEFILEATTRIBUTES);
            return info.szTypeName;
        }

        /// <summary>
        /// Not 0 when Windows takes the file for a program it can run; 0 where no Windows desktop runs.
        /// </summary>
        public static uint GetFileExecutableType(string cFileName)
        {
            var info = new SHFILEINFO();
            return OperatingSystem.IsWindows() ? (uint)SHGetFileInfo(cFileName, 0, ref info, (uint)Marshal.SizeOf(info), SHGFI_EXETYPE) : 0;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern uint GetSysColor(int nIndex);

        [DllImport("user32.dll")]
        private static extern IntPtr SetCursor(IntPtr hCursor);

        [DllImport("user32.dll")]
        private static extern IntPtr LoadCursor(IntPtr hInstance, IntPtr lpCursorName);
    }
}
