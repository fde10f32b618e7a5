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
