/*
 * Adapts the Excel wrapper base to X# code by turning dynamic __Array values into .NET arrays on
 * the way in and back into __Array on the way out. Most overrides are sealed pass-throughs to the
 * base class. The setter-only properties forward to the matching Set methods, so callers can
 * assign settings like fields. Reading goes through the base Reader, and writing goes through the
 * base fill and format methods. TryStartExcel starts Excel, shows it when AllowUserControl is set,
 * and reports start failures through the DI-resolved error presenter instead of throwing.
 */
using Frontend.Infrastructure;
using Integration.Concepts.Import.Data;
using Integration.Office;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using XSharp;
using XSharp.Internal;
using XSharp.RT;
using DataTable = Integration.Concepts.Import.Data.DataTable;

namespace Torvoza.Galtenix.Library
{
    public class ExcelWrapperVO : ExcelWrapperBase, global::IExcelWrapper, IExcelWrapperBase
    {
        #region constructor 
        [ClipperCallingConvention(new string[] { })]
        public ExcelWrapperVO(params __Usual[] args)
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// This property is write-only: it has no getter, so the configured start cell can be set
        /// here but not read back.
        /// </summary>
        public string DataStartCell
        {
            set
            {
                var cCell = value;

                SetDataStartCell(cCell);
            }
        }
        public int HeaderRowStart
        {
            set
            {
                var nRow = value;
                SetHeaderRowStart(nRow);
            }
        }
        public int OffsetRowStart
        {
            set
            {
                var nOffset = value;
                SetOffsetRowStart(nOffset);
            }
        }
        public int SheetNumber
        {
            set
            {
                var nNumber = value;
                SetSheetNumber(nNumber);

            }
        }
        /// <summary>
        /// Each read asks the Reader for the current sheet names and copies them into a new
        /// one-dimensional array.
        /// </summary>
        public __Array Sheets
        {
            get
            {
                var oSheets = Reader.SheetNames;

                return StringArrayToVOArray(oSheets);
            }
        }
        /// <summary>
        /// Whether the Excel started by TryStartExcel is handed to the user (shown) rather than
        /// kept hidden under program control.
        /// </summary>
        public bool AllowUserControl { get; set; }
        public sealed override CultureInfo UserCulture
        {
            get
            {
                return base.UserCulture;
            }
        }
        public sealed override int Version
        {
            get
            {
                return base.Version;
            }
        }
        #endregion

        #region public methods
        public sealed override void SetDataStartCell(string cCell)
        {
            base.SetDataStartCell(cCell);
        }
        public sealed override void SetHeaderRowStart(int nRow)
        {
            base.SetHeaderRowStart(nRow);
        }

        public sealed override void SetOffsetRowStart(int nOffset)
        {
            base.SetOffsetRowStart(nOffset);
        }

        public sealed override void SetSheetNumber(int nNumber)
        {
            base.SetSheetNumber(nNumber);
        }

        public sealed override void CleanUpExcel()
        {
            base.CleanUpExcel();
        }

        /// <summary>
        /// The rows are first converted to a rectangular object grid, and the third base argument
        /// is passed as null.
        /// </summary>
        public void FillData(__Array aData, int nStartRow)
        {
            var aRealData = VOArrayTo2DObjectArray(aData);

            base.FillData(aRealData, nStartRow, null);
        }

        public int FillHeader(__Array aHeaders, bool lBold, bool lItalic, bool lWrapText, int nRowHeight, int nBorderColorIndex, int nInteriorColorIndex)
        {
            // Headers become a 2D string grid whose width comes from the first row. An empty
            // header array converts to null before it reaches the base.
            var oHeaders = VOArrayTo2DStringArray(aHeaders);
            return base.FillHeader(oHeaders, lBold, lItalic, lWrapText, nRowHeight, nBorderColorIndex, nInteriorColorIndex);
        }

        public int FillHeader(__Array aHeaders, bool lBold, bool lItalic, bool lWrapText, int nRowHeight, int nBorderColorIndex, int nInteriorColorIndex, int nStartRow, int nStartColumn, bool lAddAutoFilter)
        {
            var oHeaders = VOArrayTo2DStringArray(aHeaders);
            return base.FillHeader(oHeaders, lBold, lItalic, lWrapText, nRowHeight, nBorderColorIndex, nInteriorColorIndex, nStartRow, nStartColumn, lAddAutoFilter);
        }
        public sealed override void FillText(string cText, int nRow, int nFontSize)
        {
            base.FillText(cText, nRow, nFontSize);
        }

        public sealed override void FillText(string cText, int nRow, int nFontSize, bool lBold)
        {
            base.FillText(cText, nRow, nFontSize, lBold);
        }

        public void FormatColumns(__Array aFormats, int nStartRow, int nStartColumn, int nRows)
        {
            // An empty format array is handed on as null, not as an empty string array.
            var aConverted = VOArrayToStringArray(aFormats);
            base.FormatColumns(aConverted, nStartRow, nStartColumn, nRows);
        }

        public sealed override void FormatDynDataHeader(int nColumn)
        {
            base.FormatDynDataHeader(nColumn);
        }

        public bool IsCellsInRangeMerged(int nRow, int nFromCol, int nToCol)
        {
           return Reader.IsCellsInRangeMerged(nRow, nFromCol, nToCol);
        }

        public sealed override void Quit()
        {
            base.Quit();
        }

        public __Array ReadRow(int nRow, int nFromCol, int nToCol)
        {
            // The Reader's object row is copied element by element, in order, into a
            // one-dimensional __Array.
            var aOne = Reader.ReadOneRow(nRow, nFromCol, nToCol);
            var aConverted = ObjectArrayToVOArray(aOne);

            return aConverted;
        }

        /// <summary>
        /// In this argument order columns come before rows, unlike ReadRow.
        /// </summary>
        public __Array ReadRows(int nFromCol, int nFromRow, int nToCol, int nToRow)
        {
            var oRead = Reader.ReadMultipleRowsIntoDataTable(nFromCol, nFromRow, nToCol, nToRow);
            // The same column bounds are passed on so the converter knows which cells of each
            // DataTable row to copy.
            var aConverted = DataTableToVOArray(oRead, nFromCol, nToCol);

            return aConverted as __Array;
        }
        #endregion

        #region methods
        [ClipperCallingConvention(new string[] { })]
        public int GetLastUsedColumnNumber(params __Usual[] args)
        {
            return Reader.GetUsedColumns();
        }

        public override bool SetFilePathToOpen(string cFilePath, bool lReadOnly)
        {
            return base.SetFilePathToOpen(cFilePath, lReadOnly);
        }
        public sealed override void ShowExcel()
        {
            base.ShowExcel();
        }
        /// <summary>
        /// Returns true when Excel started. Only ExcelWrapperException is caught, so other failures
        /// still propagate to the caller.
        /// </summary>
        public bool TryStartExcel()
        {
            try
            {
                base.StartExcel();
                if (AllowUserControl)
                {
                    base.ShowExcel();
                }
            }
            catch (ExcelWrapperException e)
            {
                // When an inner exception exists, its message is shown as the detail text;
                // otherwise the detail is empty.
                if (!Functions.Empty(e.InnerException))
                {
                    Frontend.Infrastructure.DI.Container.Instance.Get<Frontend.Controls.WPF.ErrorPresenter>().PresentError("", e.Message, e.InnerException.Message);
                }
                else
                {
                    Frontend.Infrastructure.DI.Container.Instance.Get<Frontend.Controls.WPF.ErrorPresenter>().PresentError("", e.Message, "");
                }
                return false;
            }
            return true;
        }


        /// <summary>
        /// Copies the DataTable into an nRows by nCols grid, where nCols is nToCol - nFromCol + 1
        /// and column numbers are 1-based positions in each row's Data. For nFromCol 2 and nToCol
        /// 4, the grid is three columns wide and takes Data elements 1, 2 and 3. No rows yields an
        /// empty array.
        /// </summary>
        private __Array DataTableToVOArray(DataTable oOriginal, int nFromCol, int nToCol)
        {
            var oNew = new __Array();
            var oRows = oOriginal.Rows.ToList();
            if (oRows.Count() == 0)
                return oNew;

            int i, j, nRows, nCols;

            nRows = oRows.Count();
            nCols = nToCol - nFromCol + 1;

            oNew = Functions.ArrayNew(nRows, nCols);

            i = 1;

            for (int x = 0; x <= oRows.Count() - 1; x++)
            {
                j = 1;

                for (int y = nFromCol; y <= nToCol; y++)
                {
                    // The 1-based column y maps to Data index y-1, while j counts output columns
                    // from 1 independently of y.
                    var oCellContent = oRows.ElementAt(x).Data.ElementAt(y-1).Value;

                    oNew[i - 1, j - 1] = new __Usual(oCellContent);
                    j++;
                }
                i++;
            }

            return oNew;
        }
        /// <summary>
        /// An empty input returns a new empty array; otherwise each object is wrapped in a __Usual,
        /// keeping its order.
        /// </summary>
        private __Array ObjectArrayToVOArray(object[] oOriginal)
        {
            var oNew = new __Array();

            if (oOriginal.Length == 0)
                return oNew;

            var nCount = oOriginal.Length;
            int i;

            for (i = 1; i <= nCount; i++)
            {
                oNew.Add(new __Usual(oOriginal[i - 1]));
            }



            return oNew;
        }

        /// <summary>
        /// Each name is added as a string element; an empty input gives an empty array.
        /// </summary>
        private __Array StringArrayToVOArray(string[] oOriginal)
        {
            var oNew = new __Array();

            if (oOriginal.Length == 0)
                return oNew;

            var nCount = oOriginal.Length;
            int i;

            for (i = 1; i <= nCount; i++)
            {
                oNew.Add(oOriginal[i - 1]);
            }



            return oNew;
        }

        /// <summary>
        /// Returns null for an empty input. The width is taken from the first row's Length only,
        /// and NIL cells become null. For {{1,"a"},{2,"b"}} the result is a 2-by-2 grid with 1 and
        /// "a" in row 0.
        /// </summary>
        private object[,] VOArrayTo2DObjectArray(__Array aOriginal)
        {
            object[,] a2DNew = null;

            var nCount = aOriginal.Length;

            if (nCount == 0)
                return a2DNew;

            int i, j;
            int nCount2 = (int)Functions.IVarGet(__Usual.ToObject(aOriginal[0]), "Length");

            a2DNew = new object[nCount, nCount2];

            for (i = 1; i <= nCount; i++)
            {
                for (j = 1; j <= nCount2; j++)
                {
                    var cContent = aOriginal[i - 1, j - 1];

                    if (cContent == __Usual._NIL)
                        a2DNew[i - 1, j - 1] = null;
                    else
                        a2DNew[i - 1, j - 1] = __Usual.ToObject(cContent);
                }
            }

            return a2DNew;
        }

        private string[,] VOArrayTo2DStringArray(__Array aOriginal)
        {
            string[,] a2DNew = null;

            var nCount = aOriginal.Length;

            if (nCount == 0)
                return a2DNew;

            int i, j;
            var nCount2 = (int)Functions.IVarGet(__Usual.ToObject(aOriginal[0]), "Length");


            a2DNew = new string[nCount, nCount2];

            for (i = 1; i <= nCount; i++)
            {
                for (j = 1; j <= nCount2; j++)
                {
                    var cContent = aOriginal[i - 1, j - 1];

                    // NIL cells map to null; every other cell is cast to string.
                    if (cContent == __Usual._NIL)
                        a2DNew[i - 1, j - 1] = null;
                    else
                        a2DNew[i - 1, j - 1] = (string)cContent;
                }

            }

            return a2DNew;
        }

        /// <summary>
        /// This is the one-dimensional counterpart: an empty input returns null, NIL elements
        /// become null and the rest are cast to string.
        /// </summary>
        private string[] VOArrayToStringArray(__Array aOriginal)
        {
            string[] aNew = null;

            var nCount = aOriginal.Count;

            if (nCount == 0)
                return aNew;

            int i;

            aNew = new string[nCount];

            for (i = 1; i <= nCount; i++)
            {
                var cContent = aOriginal[i - 1];

                if (cContent == __Usual._NIL)
                    aNew[i - 1] = null;
                else
                    aNew[i - 1] = (string)cContent;
            }

            return aNew;
        }
        #endregion
    }
}
