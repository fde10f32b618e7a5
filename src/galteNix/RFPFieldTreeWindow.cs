using XSharp;
using VO;
using static XSharp.RT.Functions;

public class RFPFieldTreeWindow : FieldTreeWindow
{
	public RFPFieldTreeWindow(Window oOwner, Torvoza.Galtenix.Classes.Project oProject, Point oPoint, Dimension oDimension) : base(oOwner, oProject, oPoint, oDimension, oProject.RFPWindowCache)
	{
		// TreeWindow lays the panes out before the project is set; now that it is, the layout
		// follows the project's view filters.
		SetCustomLayout();
		Layout = oCustomLayout;
		BuildTreeView();
	}

	public virtual void SetRfpViewFilter(string cViewFilterName)
	{
		// An empty name clears the filter and rebuilds the tree, skipping the name lookup below.
		if (Empty(cViewFilterName))
		{
			oDynamicCacheFilter = null;
			BuildTreeView();
			return;
		}
		// Names missing from the project's filter list leave the current filter unchanged.
		if (AScan(oProject.RfpViewFilterNames, cViewFilterName) <= 0)
		{
			return;
		}
		oDynamicCacheFilter = new RfpViewFilter(oProject);
		oDynamicCacheFilter.SetViewType(cViewFilterName);
		BuildTreeView();
	}

	protected override void SetCustomLayout()
	{
		// A second pane is reserved for the filter selector only when view filters exist, and the
		// tree moves to pane 2.
		if (!Empty(oProject?.RfpViewFilterNames))
		{
			oCustomLayout = new Dimension(1, 2);
			nTreeWiewPaneIndex = 2;
		}
		else
		{
			oCustomLayout = new Dimension(1, 1);
			nTreeWiewPaneIndex = 1;
		}
		lEnableHorizontalDrag = false;
	}
}
