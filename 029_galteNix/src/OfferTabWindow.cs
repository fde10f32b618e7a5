using Torvoza.Galtenix.Classes;

public class OfferTabWindow : PurchaseTabWindow
{
    /// <summary>
    /// OfferTabWindow(oOwner, oProject): the purchase view's tab window of one offer: the dynamic tabs
    /// placed on "offer", filled through the OfferFieldDataManager; read-only above Write tender rights.
    /// </summary>
    public OfferTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.oFieldDataManager = new OfferFieldDataManager(oProject);
        this.AppendDynamicTabs("offer", 4, (int)Domain.PermissionLevel.Write);
    }
}
