using Torvoza.Galtenix.Classes;

public class TenderTabWindow : PurchaseTabWindow
{
    /// <summary>
    /// TenderTabWindow(oOwner, oProject): the purchase view's tab window of one tender: the dynamic tabs
    /// placed on "tender", filled through the TenderFieldDataManager; read-only above Write tender rights.
    /// </summary>
    public TenderTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.oFieldDataManager = new TenderFieldDataManager(oProject);
        this.AppendDynamicTabs("tender", 4, (int)Domain.PermissionLevel.Write);
    }
}
