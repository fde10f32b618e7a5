using System.Windows.Forms;
using XSharp;
using Torvoza.Galtenix.Classes; // Recommended to use to get access to Project and other pure C# classes

public class SupplierTdbStandardComponentOccurrencesListWindow : SupplierTdbOccurrencesListWindow
{
    public SupplierTdbStandardComponentOccurrencesListWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
    }

    /// <summary>
    /// Lists the standard components delivered by the current supplier, which Load sets.
    /// </summary>
    public override void RefreshListView(params __Usual[] args)
    {
        var oTdbManager = (TdbManager)oProject.TdbManager;
        aItems = oTdbManager.GetStandardComponentsForSupplier(oSupplier);

        base.RefreshListView();
    }
}
