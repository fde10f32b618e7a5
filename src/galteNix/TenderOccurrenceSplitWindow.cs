using VO;
using XSharp;
using Torvoza.Galtenix.Classes;

/// <summary>
/// The tender's articles (TenderAOWin) above the placements in rooms of the article selected
/// there (TenderOIRWin); the tab TENDEROCCURRENCESPLITWINDOW of the tender's tab window.
/// </summary>
public class TenderOccurrenceSplitWindow : PurchaseOccurrenceSplitWindow
{
    public TenderOccurrenceSplitWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        this.Layout = new Dimension(1, 2);
        this.oArticleWin = new TenderAOWin(new __Usual(this), new __Usual(oProject), null);
        this.oOccurrenceWin = new TenderOIRWin(new __Usual(this), new __Usual(oProject), null);
        this.SetPaneClient(oArticleWin, 1);
        this.SetPaneClient(oOccurrenceWin, 2);
    }
}
