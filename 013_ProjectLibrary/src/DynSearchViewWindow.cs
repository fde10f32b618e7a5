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
	
	public virtual SearchViewWindowResult SearchBuilderResult
	{
		get
		{
			return oSplitWin.SearchBuilderResult;
		}
	}
}
