using Torvoza.Galtenix.Classes;

public class OrderTabWindow : PurchaseTabWindow
{
    protected OrderOccurrenceSplitWindow oArticleSplitWin;

    /// <summary>
    /// OrderTabWindow(oOwner, oProject): the purchase view's tab window of one order: its articles
    /// with their placements (ORDERARTICLESPLITWINDOW), then the dynamic tabs placed on "order",
    /// filled through the OrderFieldDataManager; read-only above Write tender rights.
    /// </summary>
    public OrderTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.oFieldDataManager = new OrderFieldDataManager(oProject);
        oArticleSplitWin = new OrderOccurrenceSplitWindow(this.oTabControl, oProject);
        this.oTabControl.AppendTab(f._orderarticlesplitwindow, Languages.Language.GetLang("LANG_ARTICLES"), oArticleSplitWin, 0);
        this.AppendDynamicTabs("order", 4, (int)Domain.PermissionLevel.Write);
    }
}
