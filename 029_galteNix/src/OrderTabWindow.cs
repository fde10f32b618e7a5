using Torvoza.Galtenix.Classes;

public class OrderTabWindow : PurchaseTabWindow
{
    /// <summary>
    /// OrderTabWindow(oOwner, oProject): the purchase view's tab window of one order: the dynamic tabs
    /// placed on "order", filled through the OrderFieldDataManager; read-only above Write tender rights.
    /// </summary>
    public OrderTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.oFieldDataManager = new OrderFieldDataManager(oProject);
        this.AppendDynamicTabs("order", 4, (int)Domain.PermissionLevel.Write);
    }
}
