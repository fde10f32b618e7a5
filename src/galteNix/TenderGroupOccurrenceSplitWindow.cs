/*
 * Builds a split window with the tender group's article list in pane 1 and, in pane 2, the rooms
 * where the selected article occurs. AggregatedOccurrenceChanged reloads the room pane for the
 * chosen row. StartDrag relays drags from the article pane, whose owner is this window, to the
 * real owner.
 */
using XSharp;
using Torvoza.Galtenix.Classes;
using RT = XSharp.RT.Functions;

/// <summary>
/// The TenderGroupOccurrenceSplitWindow class.
/// </summary>
public class TenderGroupOccurrenceSplitWindow : PurchaseOccurrenceSplitWindow
{
    /// <summary>
    /// TenderGroupOccurrenceSplitWindow(oOwner, oProject, oRealOwner): the tender group's articles (TenderGroupAOWin)
    /// above the rooms the article selected there occurs in (TenderGroupOIRWin); an article dragged from the list is
    /// handed to oRealOwner (the purchase view) to drop.
    /// </summary>
    public TenderGroupOccurrenceSplitWindow(object oOwner, Project oProject, VO.Window oRealOwner) : base(oOwner, oProject)
    {
        // Stored before the panes exist, so StartDrag can pass drags on to the real owner.
        this.oRealOwner = oRealOwner;
        this.Layout = new VO.Dimension(1, 2);
        // Both panes get a null list type.
        this.oArticleWin = new TenderGroupAOWin(new __Usual(this), new __Usual(oProject), null);
        this.oOccurrenceWin = new TenderGroupOIRWin(new __Usual(this), new __Usual(oProject), null);
        // The link is needed because TenderGroupOIRWin reads the tender group from its
        // ArticleWin.Item.
        this.oOccurrenceWin.ArticleWin = this.oArticleWin;
        this.SetPaneClient(oArticleWin, 1);
        this.SetPaneClient(oOccurrenceWin, 2);
    }

    /// <summary>
    /// An empty occurrence, or one that is not a TenderGroupOccurrenceAccumulated, reloads the room
    /// pane with a null item and force set. A matching row loads by its article, or else by its
    /// offered article. A row with neither only writes a debug message and leaves the pane
    /// unchanged.
    /// </summary>
    public override void AggregatedOccurrenceChanged(Occurrence oO)
    {
        if (!RT.Empty(this.oOccurrenceWin))
        {
            if (RT.Empty(oO) || !(oO is TenderGroupOccurrenceAccumulated))
            {
                this.oOccurrenceWin.Load(null, true);
            }
            else if (oO is TenderGroupOccurrenceAccumulated)
            {
                TenderGroupOccurrenceAccumulated oTGAO;
                //
                oTGAO = (TenderGroupOccurrenceAccumulated)oO;
                if (RT.Empty(oTGAO.Article) && RT.Empty(oTGAO.OfferedArticle))
                {
                    Library_XSharp.Functions.DebugOutput("ERROR: no article or offered article");
                }
                else
                {
                    if (!RT.Empty(oTGAO.Article))
                    {
                        this.oOccurrenceWin.Load(oTGAO.Article, false);
                    }
                    else if (!RT.Empty(oTGAO.OfferedArticle))
                    {
                        this.oOccurrenceWin.Load(oTGAO.OfferedArticle, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the real owner's StartDrag result, or a usual holding null. TenderGroupAOWin treats
    /// that null as empty and captures nothing.
    /// </summary>
    public virtual __Usual StartDrag(params __Usual[] a)
    {
        __Usual oWin = (a == null || a.Length < 1) ? __Usual._NIL : a[0];
        if (!RT.Empty(this.oRealOwner) && RT.IsMethod(this.oRealOwner, "StartDrag"))
        {
            return RT.Send(new __Usual(this.oRealOwner), new __Symbol("StartDrag"), oWin);
        }
        return new __Usual(null);
    }
}
