/*
 * A split window that hands the level item to its occurrence pane and then loads with a forced
 * reload.
 */
namespace galteNix
{
	using XSharp;
	using VO;
	using System.Windows;
	using System.Windows.Controls;
	using Torvoza.Galtenix.Classes;
	using Domain;
	using Infrastructure;
	using Languages;
	using Frontend.WPF;

	public class IndividualSplitWindow : PurchaseOccurrenceSplitWindow
	{
		public override bool Load(LevelItem oLI, bool lForceReload)
		{
			((IndividualWindow)oOccurrenceWin).LevelItem = oLI;
			// The lForceReload argument is ignored, and true is always passed.
			return base.Load(oLI, true);
		}
	}
}
