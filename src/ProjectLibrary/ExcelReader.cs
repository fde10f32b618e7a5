/*
 * Opens the file named at construction through an ExcelWrapperVO and reads sheet names,
 * merged-cell checks and row values from it. The constructor only stores the name, so Start must
 * succeed before any read: it hands the path to the wrapper and starts the application. Every
 * reader method forwards to the wrapper or its Reader, and Quit closes the wrapper.
 */
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Languages;
using VO;
using XSharp;
using static XSharp.RT.Functions;

public class ExcelReader
{
    protected ExcelWrapperVO oWrapper;
    protected string cFileName;

    public ExcelReader(string cFileName)
    {
        oWrapper = new ExcelWrapperVO();
        this.cFileName = cFileName;
    }

    public virtual string GetActiveSheetName()
    {
        return oWrapper.Reader.GetActiveSheetName();
    }

    public virtual bool IsCellsInRangeMerged(int nRow, int nFromCol, int nToCol)
    {
        return oWrapper.Reader.IsCellsInRangeMerged(nRow, nFromCol, nToCol);
    }

    public virtual bool Quit()
    {
        oWrapper.Quit();
        return true;
    }

    /// <summary>
    /// The arguments are ignored; the wrapper alone decides the column.
    /// </summary>
    public virtual int GetLastUsedColumnNumber(params __Usual[] a)
    {
        return oWrapper.GetLastUsedColumnNumber();
    }

    public virtual int MaxRow
    {
        get { return oWrapper.Reader.GetUsedRows(); }
    }

    /// <summary>
    /// Spans column 1 through the used-column count, so a sheet whose used area is five columns
    /// wide returns cells 1 to 5.
    /// </summary>
    public virtual __Array ReadRow(int nRow)
    {
        return oWrapper.ReadRow(nRow, 1, oWrapper.Reader.GetUsedColumns());
    }

    public virtual __Array ReadRow(int nRow, int nFromCol, int nToCol)
    {
        return oWrapper.ReadRow(nRow, nFromCol, nToCol);
    }

    /// <summary>
    /// Arguments run column, row, column, row, unlike the two-argument overload, which takes only
    /// rows.
    /// </summary>
    public virtual __Array ReadRows(int nFromCol, int nFromRow, int nToCol, int nToRow)
    {
        return oWrapper.ReadRows(nFromCol, nFromRow, nToCol, nToRow);
    }

    public virtual __Array ReadRows(int nFromRow, int nToRow)
    {
        return oWrapper.ReadRows(1, nFromRow, oWrapper.Reader.GetUsedColumns(), nToRow);
    }

    public virtual bool SetActiveSheet(string cName)
    {
        return oWrapper.Reader.SetActiveSheet(cName);
    }

    public virtual __Array Sheets
    {
        get { return oWrapper.Sheets; }
    }

    public virtual bool Start()
    {
        // The path is handed over first, so the empty-name message below appears only if the
        // wrapper accepted the path.
        if (!oWrapper.SetFilePathToOpen(cFileName, true))
        {
            return false;
        }

        if (Empty(cFileName))
        {
            new InfoBox(__Usual._NIL, Language.GetLang("LANG_ERROR"), string.Format(Language.GetLang("LANG_UNABLE_TO_OPEN_TEMPLATE_FILE"), cFileName)).Show();
            return false;
        }

        oWrapper.AllowUserControl = false;

        if (!oWrapper.TryStartExcel())
        {
            return false;
        }

        return true;
    }
}
