using System.Windows.Forms;
using XSharp;
using Torvoza.Galtenix.Classes; // Recommended to use to get access to Project and other pure C# classes

public class SupplierTdbSystemOccurrencesListWindow : SupplierTdbOccurrencesListWindow
{
    public SupplierTdbSystemOccurrencesListWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
    }

    /// <summary>
    /// Lists the systems delivered by the current supplier, which Load sets.
    /// </summary>
    public override void RefreshListView(params __Usual[] args)
    {
        var oTdbManager = (TdbManager)oProject.TdbManager;
        aItems = oTdbManager.GetSystemsForSupplier(oSupplier);

        base.RefreshListView();
    }
}
