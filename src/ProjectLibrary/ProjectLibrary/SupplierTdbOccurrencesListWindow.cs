using System.Windows.Forms;
using XSharp;
using Torvoza.Galtenix.Classes; // Recommended to use to get access to Project and other pure C# classes

/// <summary>
/// Base for the read-only lists of what a supplier delivers; subclasses only choose which items to
/// fetch.
/// </summary>
public class SupplierTdbOccurrencesListWindow : DBRecordListWindow
{
    protected Supplier oSupplier;

    /// <summary>SupplierTdbOccurrencesListWindow(oOwner, oProject): the names of the items the subclass fetches.</summary>
    public SupplierTdbOccurrencesListWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.ListViewColumFields = new __Array(new __Usual[] { "Name" });
        this.ListViewColumNames = new __Array(new __Usual[] { Languages.Language.GetLang("LANG_NAME") });
        this.ListViewColumWidth = new __Array(new __Usual[] { 40 });
        BuildListView();
    }

    public override void Delete(params __Usual[] args)
    {
        // Do nothing. Don't want to have delete functionality by default.
    }

    /// <summary>
    /// An empty supplier is rejected and leaves the previous supplier and list unchanged.
    /// lForceReload is not used; every accepted call refreshes.
    /// </summary>
    public virtual bool Load(Supplier oSupplier, bool lForceReload)
    {
        if (XSharp.RT.Functions.Empty(oSupplier))
            return false;

        this.oSupplier = oSupplier;
        this.RefreshListView();

        return true;
    }
}
