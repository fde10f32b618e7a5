using System.Windows.Forms;
using XSharp;
using Torvoza.Galtenix.Classes; // Recommended to use to get access to Project and other pure C# classes

public class SupplierTdbComponentOccurrencesListWindow : SupplierTdbOccurrencesListWindow
{
    public SupplierTdbComponentOccurrencesListWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
    }

    /// <summary>
    /// Lists the components delivered by the current supplier; Load must have set oSupplier first.
    /// </summary>
    public override void RefreshListView(params __Usual[] args)
    {
        var oTdbManager = (TdbManager)oProject.TdbManager;
        aItems = oTdbManager.GetComponentsForSupplier(oSupplier);

        base.RefreshListView();
    }
}
