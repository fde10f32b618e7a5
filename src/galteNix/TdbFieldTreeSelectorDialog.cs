using XSharp;
using VO;
using Library_XSharp;
using Torvoza.Galtenix.Classes;

/// <summary>
/// Picks one technical-database (Midafen) field: the tree holds the flags of the given placement (component, system, comp_or_sys, spec_only) or only the given flag.
/// </summary>
public class TdbFieldTreeSelectorDialog : DynamicFieldTreeSelectorDialog
{
	public TdbFieldTreeSelectorDialog(object oOwner, object oProject, object oDynamicCacheFilter, string cPlacementType, string cOnlyFlagNo)
	{
		Owner = new __Usual(__Usual.ToObject(oOwner));
		Caption = Languages.Language.GetLang("LANG_CHOOSE_SEARCH_FIELD");
		Size = new Dimension(400, 500);
		oFieldTreeWindow = new MidafenFieldTreeWindow(this, (Project)__Usual.ToObject(oProject), new Point(0, 40), new Dimension(400, 460), (Torvoza.Galtenix.ProjectLibrary.DynamicCacheFilter)__Usual.ToObject(oDynamicCacheFilter), cPlacementType, cOnlyFlagNo);
		oFieldTreeWindow.NotifySelectionChanged = true;
		oButtonDrawer = new OKCancelButtonDrawer(this);
		// OK stays off until a field node is chosen (TreeViewSelectionChanged enables it).
		oButtonDrawer.DisableOKButton();
	}
}
