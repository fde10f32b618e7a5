using Torvoza.Galtenix.Classes;

public class OfferTabWindow : PurchaseTabWindow
{
    protected OfferDetailWindow oDetailWin;
    protected OfferedArticleListWindow oArticleWin;

    /// <summary>
    /// OfferTabWindow(oOwner, oProject): the purchase view's tab window of one offer: its details
    /// (OFFERDETAILWINDOW, the contact person), its offered articles (OFFEREDARTICLELISTWINDOW), then the dynamic tabs
    /// placed on "offer", filled through the OfferFieldDataManager; read-only above Write tender rights.
    /// </summary>
    public OfferTabWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.oFieldDataManager = new OfferFieldDataManager(oProject);
        oDetailWin = new OfferDetailWindow(this, oProject);
        this.oTabControl.AppendTab(f._offerdetailwindow, Languages.Language.GetLang("LANG_DETAILS"), oDetailWin, 0);
        oArticleWin = new OfferedArticleListWindow(new XSharp.__Usual(this.oTabControl), new XSharp.__Usual(oProject), false, null);
        this.oTabControl.AppendTab(f._offeredarticlelistwindow, Languages.Language.GetLang("LANG_ARTICLES"), oArticleWin, 0);
        this.AppendDynamicTabs("offer", 4, (int)Domain.PermissionLevel.Write);
    }
}
