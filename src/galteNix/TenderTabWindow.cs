using Torvoza.Galtenix.Classes;

public class TenderTabWindow : PurchaseTabWindow
{
    protected TenderOccurrenceSplitWindow oArticleSplitWin;
    protected TenderAnnouncmentWindow oAnnouncmentWin;
    protected Torvoza.Galtenix.CostSumWindow oCostSumWin;

    /// <summary>
    /// TenderTabWindow(oOwner, oProject): the purchase view's tab window of one tender: its articles
    /// with their placements (TENDEROCCURRENCESPLITWINDOW), its announcements and the suppliers they
    /// reached (TENDERANNOUNCMENTWINDOW), its cost sums (COSTSUMWINDOW), then the dynamic tabs
    /// placed on "tender", filled through the TenderFieldDataManager; read-only above Write tender rights.
    /// </summary>
    public TenderTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.oFieldDataManager = new TenderFieldDataManager(oProject);
        oArticleSplitWin = new TenderOccurrenceSplitWindow(this.oTabControl, oProject);
        this.oTabControl.AppendTab(f._tenderoccurrencesplitwindow, Languages.Language.GetLang("LANG_ARTICLES"), oArticleSplitWin, 0);
        oAnnouncmentWin = new TenderAnnouncmentWindow(this.oTabControl, oProject);
        this.oTabControl.AppendTab(f._tenderannouncmentwindow, Languages.Language.GetLang("LANG_ANNOUNCEMENTS"), oAnnouncmentWin, 0);
        oCostSumWin = new Torvoza.Galtenix.CostSumWindow(this, oProject);
        this.oTabControl.AppendTab(f._costsumwindow, Languages.Language.GetLang("LANG_COSTS"), oCostSumWin, 0);
        this.AppendDynamicTabs("tender", 4, (int)Domain.PermissionLevel.Write);
    }
}
