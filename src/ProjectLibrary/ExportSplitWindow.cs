/*
 * Exports every pane of a fixed split window into one spreadsheet or word-processor writer.
 * Export2Excel and Export2Word create a writer, Start it, run the matching Do method and Show the
 * writer only when the export succeeded. The Do methods write the window caption as a header and
 * then pass the same writer to each pane that implements the matching export interface, with a
 * different header style for the panes. Because this class implements both interfaces itself, a
 * pane that is another ExportSplitWindow is exported the same way.
 */
using Library;
using Torvoza.Galtenix.Library;
using VO;
using XSharp;
using static XSharp.RT.Functions;

public class ExportSplitWindow : FixedSplitWindow, IExport2Excel, IExport2Word
{
    public ExportSplitWindow()
    {
    }

    public ExportSplitWindow(object oOwner) : base(oOwner)
    {
    }

    public virtual bool Export2Excel()
    {
        ExcelWriter oWriter;

        oWriter = new ExcelWriter();

        if (!oWriter.Start())
        {
            return false;
        }

        if (!this.DoExport2Excel(oWriter, 14))
        {
            return false;
        }

        oWriter.Show();

        return true;
    }

    public virtual bool DoExport2Excel(ExcelListWriter oWriter, int nHeaderStyle)
    {
        Window oWindow;
        IExport2Excel oIExportable;
        Dimension oLayout;
        uint i, l;
        bool lRetVal;

        oWriter.AppendHeader(this.Caption, nHeaderStyle);

        oLayout = (Dimension)__Usual.ToObject(this.Layout);
        // Panes are numbered 1 to Height*Width of the layout, so a 2x1 layout visits panes 1 and
        // 2.
        l = (uint)(oLayout.Height * oLayout.Width);

        lRetVal = true;
        for (i = 1; i <= l; i++)
        {
            oWindow = (Window)__Usual.ToObject(this.GetPaneClient(i));
            if (typeof(IExport2Excel).IsAssignableFrom(oWindow.GetType()))
            {
                /* Export pane to Excel  */
                oIExportable = (IExport2Excel)oWindow;
                // Because && short-circuits, the later panes are not exported once one pane fails,
                // and false is returned.
                lRetVal = lRetVal && oIExportable.DoExport2Excel(oWriter, 12);
            }
        }

        return lRetVal;
    }

    public virtual bool Export2Word()
    {
        WordWriter oWriter;

        oWriter = new WordWriter();

        if (!oWriter.Start())
        {
            return false;
        }

        if (!this.DoExport2Word(oWriter, -3))
        {
            return false;
        }

        oWriter.Show();

        return true;
    }

    public virtual bool DoExport2Word(WordListWriter oWriter, int nHeaderStyle)
    {
        Window oWindow;
        IExport2Word oIExportable;
        Dimension oLayout;
        uint i, l;
        bool lRetVal;

        oWriter.AppendHeader(this.Caption, nHeaderStyle);

        oLayout = (Dimension)__Usual.ToObject(this.Layout);
        l = (uint)(oLayout.Height * oLayout.Width);

        lRetVal = true;
        for (i = 1; i <= l; i++)
        {
            oWindow = (Window)__Usual.ToObject(this.GetPaneClient(i));
            if (typeof(IExport2Word).IsAssignableFrom(oWindow.GetType()))
            {
                /* Export pane to Word  */
                oIExportable = (IExport2Word)oWindow;
                lRetVal = lRetVal && oIExportable.DoExport2Word(oWriter, -4);
            }
            else
            {
                // Unlike the spreadsheet path, a pane without the interface is reported to the
                // user; the loop continues and the result is left unchanged.
                Library_XSharp.Functions.InformationBox("", "ExportSplitWindow:Export2Word() unable to export data about pane (does not implement IExport2Word): " + AsString(i), this);
            }
        }

        return lRetVal;
    }
}
