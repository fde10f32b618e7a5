using XSharp;
using Torvoza.Galtenix.Classes;
using Language = Languages.Language;
using RT = XSharp.RT.Functions;

/// <summary>
/// The standard component list of the Midafen window (navigation tab STANDARDCOMPONENTS): shows
/// the standard components the navigation or a search puts in, adds new ones and deletes marked
/// ones (DBRecordListWindow.Delete).
/// </summary>
public class TdbStandardComponentListWindow : AbstractTdbListWindow
{
    private static readonly __Symbol symNewStandardComponentAdded = new __Symbol("NEWSTANDARDCOMPONENTADDED");

    public TdbStandardComponentListWindow(TdbViewWindow oOwner, Project oProject)
        : base(oOwner, oProject)
    {
        this.AddSimpleColumnCON(Language.GetLang("LANG_NAME"), new __Symbol("NAME"), 30);
        this.AddSimpleColumnCON(Language.GetLang("LANG_DESCRIPTION"), new __Symbol("DESCRIPTION"), 30);
        this.AddSimpleColumnCON(Language.GetLang("LANG_PRODUCT_NAME"), new __Symbol("PRODUCTNAME"), 20);
        this.AddSimpleColumnCON(Language.GetLang("LANG_MANUFACTURER"), new __Symbol("MANUFACTURERNAME"), 20);
        this.AddSimpleColumnCON(Language.GetLang("LANG_SUPPLIER"), new __Symbol("SUPPLIERNAME"), 20);
        this.BuildListView();
    }

    /// <summary>
    /// Opens the new standard component dialog on an unsaved standard component. When the dialog
    /// saved it (result 1), it goes into this list and the view window is told, so its detail tab
    /// shows it.
    /// </summary>
    public virtual void AddStandardComponent(params __Usual[] a)
    {
        var oStdComp = new TdbStandardComponent(0, this.oProject);
        var oDlg = new TdbNewStandardComponentDetailDialog(new __Usual(this), new __Usual(this.oProject), new __Usual(oStdComp));
        oDlg.Caption = Language.GetLang("LANG_NEW");
        oDlg.Load(oStdComp, true);
        oDlg.Show(3);
        if (oDlg.Result == 1 && !oStdComp.IsNew)
        {
            this.Add(oStdComp);
            if (!RT.Empty(this.oTdbViewWindow))
            {
                this.oTdbViewWindow.Notify(symNewStandardComponentAdded, oStdComp);
            }
        }
    }
}
