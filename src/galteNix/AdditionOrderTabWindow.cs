using Torvoza.Galtenix.Classes;

/// <summary>
/// The purchase view's tab window of one addition order: its articles with their placements
/// (ADDITIONORDERARTICLESPLITWINDOW), then the order tabs (placement "order"), filled through the
/// OrderFieldDataManager; read-only above Write tender rights.
/// </summary>
public class AdditionOrderTabWindow : PurchaseTabWindow
{
    protected AdditionOrderArticleSplitWindow oArticleSplitWin;

    public AdditionOrderTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.oFieldDataManager = new OrderFieldDataManager(oProject);
        oArticleSplitWin = new AdditionOrderArticleSplitWindow(this.oTabControl, oProject);
        this.oTabControl.AppendTab(f._additionorderarticlesplitwindow, Languages.Language.GetLang("LANG_ARTICLES"), oArticleSplitWin, 0);
        this.AppendDynamicTabs("order", 4, (int)Domain.PermissionLevel.Write);
    }
}
