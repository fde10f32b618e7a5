#pragma warning disable 1591
using XSharp;
using System.Windows.Forms;
using VO;

using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;

using XSharp.RDD.Support;
using XSharp.RDD.Enums;
using Desktop;
using XSharp.Core;

/// <summary>
/// Dialog that hosts the split window and passes on its search result.
/// </summary>
public class DynSearchViewWindow : ResizableDialog
{
	protected internal DynSearchSplitWindow oSplitWin;

	/// <summary>
	/// The dialog with its split window; the subclass gives the split window its field tree and
	/// saved-search type through BuildSplitWin.
	/// </summary>
	public DynSearchViewWindow(object oOwner, Project oProject)
		: base(oOwner, "IDD_DEFDLG", true)
	{
		Caption = Languages.Language.GetLang("LANG_SEARCH");
		Size = new Dimension(1000, 500);
		oSplitWin = new DynSearchSplitWindow(this, oProject);
	}
	
	public virtual SearchViewWindowResult SearchBuilderResult
	{
		get
		{
			return oSplitWin.SearchBuilderResult;
		}
	}
}
