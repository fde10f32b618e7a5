/*
 * Exports the tabs of a tab control to Word or Excel: Export2Word and Export2Excel both run
 * _Export2Office with a method symbol. _Export2Office builds an options dialog from
 * _CreateExportOptionDrawer, a caption and one checkbox per exportable tab. It then creates and
 * starts a writer through _CreateOfficeWriter, using the dialog's values. Each ticked tab is
 * loaded with oItem and then exported through IExport2Excel or IExport2Word, and the writer is
 * shown at the end. oTabControl, oFieldDataManager and oItem are not assigned in this class but
 * are used by the export, so they must be set before it runs.
 */
using Torvoza.Galtenix.Classes;
using Library_XSharp;
using Languages;
using VO;
using XSharp;
using XSharp.Internal;
using RT = XSharp.RT.Functions;

public class OfficeExportDynDataDialog : DialogWindow
{
	public OfficeExportDynDataDialog()
    {
    }

    public OfficeExportDynDataDialog(object oOwner, Project oProject) : base(oOwner, "IDD_DEFDLG", false)
	{
	    this.oProject = oProject;
	}

    protected MyTabControl oTabControl;
    protected FieldDataManager oFieldDataManager;
    protected Project oProject;
    protected DBItem oItem;

    /// <summary>
    /// The two export symbols are compared with symExportMethod and also used as method names when
    /// testing tab pages; the others name classes or methods to test for.
    /// </summary>
    private static readonly __Symbol SymExport2Word = new __Symbol("EXPORT2WORD");
    private static readonly __Symbol SymExport2Excel = new __Symbol("EXPORT2EXCEL");
    private static readonly __Symbol SymPictureAndDocumentsTabPage = new __Symbol("PICTUREANDDOCUMENTSTABPAGE");
    private static readonly __Symbol SymFunctionProgramTopWindow = new __Symbol("FUNCTIONPROGRAMTOPWINDOW");
    private static readonly __Symbol SymDynamicFlagWindow = new __Symbol("DYNAMICFLAGWINDOW");
    private static readonly __Symbol SymDBItemDetailWindow = new __Symbol("DBITEMDETAILWINDOW");
    private static readonly __Symbol SymTabDialogPage = new __Symbol("TABDIALOGPAGE");
    private static readonly __Symbol SymLoadFromItem = new __Symbol("LOADFROMITEM");
    private static readonly __Symbol SymLoad = new __Symbol("LOAD");

    /// <summary>
    /// Only Word gets an option: a checkbox defaulting to true, whose value becomes the first entry
    /// of the dialog's Values, which _CreateOfficeWriter reads as index 0. Excel gets an empty
    /// drawer.
    /// </summary>
    public virtual DynamicGUIDrawer _CreateExportOptionDrawer(__Symbol symExportMethod)
    {
        DynamicGUIDrawer oDrawer = new DynamicGUIDrawer();
        if (symExportMethod == SymExport2Word)
        {
            GUIElementLogical oCheckbox = new GUIElementLogical();
            oCheckbox.DefaultVal = true;
            oDrawer.Add(new __Usual[] { Language.GetLang("LANG_WORD_EXPORT_AS_TABLES"), new __Usual(oCheckbox) });
            oDrawer.Add(new __Usual[] { "" }); // add some spacing
        }
        return oDrawer;
    }

    /// <summary>
    /// For Word, the first dialog value becomes WordWriter.DrawAsTable; any other symbol gives an
    /// ExcelWriter. Returns null when Start fails, and _Export2Office then ends without a message.
    /// </summary>
    public virtual OfficeWriter _CreateOfficeWriter(__Symbol symExportMethod, __Array aDialogRes)
    {
        OfficeWriter oWriter;
        if (symExportMethod == SymExport2Word)
        {
            WordWriter oWordWriter = new WordWriter();
            // [array index] hardcoded values from DynamicGUIDrawer... sux
            if ((bool)aDialogRes[0])
                oWordWriter.DrawAsTable = true;
            oWriter = oWordWriter;
        }
        else
        {
            oWriter = new ExcelWriter();
        }

        if (!oWriter.Start())
            return null;

        return oWriter;
    }

    public virtual void _Export2Office(__Symbol symExportMethod)
    {
        // aExport collects the 1-based indexes of the tabs that get a checkbox, in the same order
        // as those checkboxes are added.
        __Array aExport = new __Array(new __Usual[0]);
        DynamicGUIDrawer oOptionsDrawer = _CreateExportOptionDrawer(symExportMethod);

        // add caption to drawer
        uint dwTabCount = (uint)oTabControl.TabCount;
        oOptionsDrawer.Add(new __Usual[] {
            new __Usual(new GUIElementFixedText(Language.GetLang("LANG_CHOOSE_TABS_TO_EXPORT"), __Usual._NIL, __Usual._NIL, true))
        });

        // add something to the drawer for every tab
        Window oTabPage;
        GUIElementLogical oCheckbox;
        for (uint dwTabIndex = 1; dwTabIndex <= dwTabCount; dwTabIndex++)
        {
            // exclude tabs that don't support export... always exclude picture-text and flowchart tabs
            oTabPage = (Window)__Usual.ToObject(oTabControl.GetTabPage(dwTabIndex));
            // A tab is listed only if it has a method named after the export symbol. The export
            // itself later also needs the matching interface, so a tab with only the method is
            // listed but writes nothing.
            if (RT.IsInstanceOfUsual(new __Usual(oTabPage), (string)SymPictureAndDocumentsTabPage) ||
                RT.IsInstanceOfUsual(new __Usual(oTabPage), (string)SymFunctionProgramTopWindow) ||
                !RT.IsMethod(oTabPage, (string)symExportMethod)
                )
            {
                continue;
            }

            // create GUIElement for tab - only tabs with mul should be checked by default
            oCheckbox = new GUIElementLogical();
            if (RT.IsInstanceOf(oTabPage, (string)SymDynamicFlagWindow) ||
                RT.IsInstanceOf(oTabPage, (string)SymDBItemDetailWindow))
                oCheckbox.DefaultVal = true;

            // add tab name and GUIElement
            oOptionsDrawer.Add(new __Usual[] { oTabPage.Caption, new __Usual(oCheckbox) });
            RT.AAdd(aExport, dwTabIndex);
        }

        // show the user a dialog where he can select some print options
        DynamicGUIDialog oOptionsDialog = new DynamicGUIDialog(new __Usual(this),
            1, Language.GetLang("LANG_EXPORT_OPTIONS"),
            new __Usual(oOptionsDrawer)
        );
        oOptionsDialog.Show(3);
        // Any result other than 1 ends the export with nothing written.
        if (oOptionsDialog.Result != 1)
            return;

        __Array aOptionsDialogValues = oOptionsDialog.Values;
        OfficeWriter oOfficeWriter = _CreateOfficeWriter(symExportMethod, aOptionsDialogValues);
        if (oOfficeWriter == null)
            return;

        // add user string to header and footer
        try
        {
            oOfficeWriter.FillGeneratedInfo(oProject.User.FirstName + " " + oProject.User.LastName, oProject.Constructor + " - " + oProject.Name);
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            Library_XSharp.Functions.ErrorMsgBox("", Language.GetLang("LANG_ERROR_DURING_OFFICE_EXPORT"), this);
            return;
        }

        // The tab checkboxes are the last entries of Values, so the offset skips whatever the
        // option elements and caption contribute. Example: 5 values and 2 listed tabs give offset
        // 3, so i=1 reads zero-based index 3 and i=2 reads index 4.
        uint dwElementsCount = RT.ALen(aExport), dwOptionsOffset = RT.ALen(aOptionsDialogValues) - dwElementsCount;
        bool lSuccess = true; // abort mission when an export returned false

        IExport2Word oIE2W;
        IExport2Excel oIE2X;
        for (uint i = 1; i <= dwElementsCount; i++)
        {
            if ((bool)aOptionsDialogValues[(int)(i + dwOptionsOffset) - 1])
            {
                oTabPage = (Window)__Usual.ToObject(oTabControl.GetTabPage(aExport[(int)i - 1]));

                // note that all export interfaces should be run after list items have been loaded into the data window... but only for those tab pages which have not been loaded yet!
                // load up the item if possible
                if (RT.IsInstanceOf(oTabPage, (string)SymTabDialogPage))
                {
                    // The field data manager gets the item before Load, and a page whose controls
                    // are not drawn yet draws them first. A failed load skips this tab without
                    // changing lSuccess.
                    oFieldDataManager.Item = oItem;
                    TabDialogPage oTDP = (TabDialogPage)oTabPage;
                    if (!oTDP.ControlsDrawn)
                        oTDP.DrawControls();
                    if (!oTDP.Load(oFieldDataManager, false))
                        continue;
                }
                else if (RT.IsMethod(oTabPage, (string)SymLoadFromItem))
                {
                    // Pages that are not TabDialogPages are loaded by LoadFromItem or, if they
                    // lack it, by Load, both found by name; a false return skips the tab.
                    if (!(bool)RT.Send(new __Usual(oTabPage), SymLoadFromItem, new __Usual(oItem), false))
                        continue;
                }
                else if (RT.IsMethod(oTabPage, (string)SymLoad))
                {
                    if (!(bool)RT.Send(new __Usual(oTabPage), SymLoad, new __Usual(oItem), false))
                        continue;
                }

                if (symExportMethod == SymExport2Excel)
                {
                    if (typeof(IExport2Excel).IsAssignableFrom(oTabPage.GetType()))
                    {
                        oIE2X = (IExport2Excel)oTabPage;
                        // Because of &&, once an export returns false no later DoExport call runs,
                        // though ticked pages are still loaded and the writer is still shown at
                        // the end.
                        lSuccess = lSuccess && oIE2X.DoExport2Excel((ExcelWriter)oOfficeWriter, 12);
                    }
                }
                else if (symExportMethod == SymExport2Word)
                {
                    if (typeof(IExport2Word).IsAssignableFrom(oTabPage.GetType()))
                    {
                        oIE2W = (IExport2Word)oTabPage;
                        lSuccess = lSuccess && oIE2W.DoExport2Word((WordWriter)oOfficeWriter, -4);
                    }
                }
            }
        }

        // finish, show output
        oOfficeWriter.Show();
    }

    public virtual void Export2Excel()
    {
        _Export2Office(SymExport2Excel);
    }

    public virtual void Export2Word()
    {
        _Export2Office(SymExport2Word);
    }

    [ClipperCallingConvention(new string[] { })]
    public override __Usual Destroy(params __Usual[] args)
    {
        // The context menu is destroyed and cleared before the base window is destroyed.
        if (ContextMenu != new __Usual(null))
        {
            RT.Send(ContextMenu, "Destroy");
            ContextMenu = new __Usual(null);
        }
        return base.Destroy();
    }

}
