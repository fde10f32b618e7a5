/*
 * Pairs an agreement's article list with a list of the selected article's placements in a two-pane
 * split window. On each load, the placement pane first gets the level item as its agreement, and
 * then the base split window carries out the load.
 */
using Torvoza.Galtenix.Classes;

public class AgreementArticleSplitWindow : PurchaseOccurrenceSplitWindow
{
    /// <summary>
    /// AgreementArticleSplitWindow(oOwner, oProject): the agreement's articles (AgreementArticleAggregatedOccurrenceWindow)
    /// above the placements in rooms of the article selected there (AgreementOIRWin).
    /// </summary>
    public AgreementArticleSplitWindow(object oOwner, Project oProject) : base(oOwner, oProject)
    {
        // The 1-by-2 layout stacks the two panes, which match the pane numbers 1 and 2 set below.
        this.Layout = new VO.Dimension(1, 2);
        this.oArticleWin = new AgreementArticleAggregatedOccurrenceWindow(new XSharp.__Usual(this), new XSharp.__Usual(oProject), null);
        this.oOccurrenceWin = new AgreementOIRWin(new XSharp.__Usual(this), new XSharp.__Usual(oProject), null);
        this.SetPaneClient(oArticleWin, 1);
        this.SetPaneClient(oOccurrenceWin, 2);
    }

    public override bool Load(LevelItem oLI, bool lForceReload)
    {
        ((AgreementOIRWin)(object)oOccurrenceWin).Agreement = (Agreement)(object)oLI;

        return base.Load(oLI, lForceReload);
    }
}
