using Torvoza.Galtenix.Classes;

public class AgreementTabWindow : PurchaseTabWindow
{
    protected AgreementArticleSplitWindow oArticleSplitWin;
    protected AgreementCostSumWindow oCostSumWin;

    /// <summary>
    /// AgreementTabWindow(oOwner, oProject): the purchase view's tab window of one agreement: its articles
    /// with their placements (AGREEMENTARTICLESPLITWINDOW), its sums to buy and as option (AGREEMENTCOSTSUMWINDOW), then the dynamic tabs placed on "agreement", filled through the AgreementFieldDataManager; read-only above Write tender rights.
    /// </summary>
    public AgreementTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.oFieldDataManager = new AgreementFieldDataManager(oProject);
        oArticleSplitWin = new AgreementArticleSplitWindow(this.oTabControl, oProject);
        this.oTabControl.AppendTab(f._agreementarticlesplitwindow, Languages.Language.GetLang("LANG_ARTICLES"), oArticleSplitWin, 0);
        oCostSumWin = new AgreementCostSumWindow(this, oProject);
        this.oTabControl.AppendTab(f._agreementcostsumwindow, Languages.Language.GetLang("LANG_COSTS"), oCostSumWin, 0);
        this.AppendDynamicTabs("agreement", 4, (int)Domain.PermissionLevel.Write);
    }
}
