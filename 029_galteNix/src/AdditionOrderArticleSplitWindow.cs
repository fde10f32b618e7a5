using XSharp;
using Torvoza.Galtenix.Classes;

public class AdditionOrderArticleSplitWindow : OrderOccurrenceSplitWindow
{
	public override bool Load(LevelItem oLI, bool lForceReload)
	{
		((OrderOIRWin)oOccurrenceWin).Order = (Order)oLI;
		return base.Load(oLI, lForceReload);
	}
}
