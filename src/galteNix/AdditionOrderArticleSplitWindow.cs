using XSharp;
using Torvoza.Galtenix.Classes;

public class AdditionOrderArticleSplitWindow : OrderOccurrenceSplitWindow
{
	/// <summary>
	/// AdditionOrderArticleSplitWindow(oOwner, oProject): the addition order's articles (AdditionOrderAOWin)
	/// above the placements in rooms of the article selected there (AdditionOrderOIRWin).
	/// </summary>
	public AdditionOrderArticleSplitWindow(object oOwner, Project oProject) : base(oOwner, oProject)
	{
		this.oArticleWin = new AdditionOrderAOWin(new __Usual(this), new __Usual(oProject), null);
		this.oOccurrenceWin = new AdditionOrderOIRWin(new __Usual(this), new __Usual(oProject), null);
		this.SetPaneClient(oArticleWin, 1);
		this.SetPaneClient(oOccurrenceWin, 2);
	}

	public override bool Load(LevelItem oLI, bool lForceReload)
	{
		((OrderOIRWin)oOccurrenceWin).Order = (Order)oLI;
		return base.Load(oLI, lForceReload);
	}
}
