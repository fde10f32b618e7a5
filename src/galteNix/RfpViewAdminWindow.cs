using XSharp;
using XSharp.Internal;
using XSharp.RT;

public class RfpViewAdminWindow : DynamicViewFilterAdminWindow {
	/// <summary>
	/// RfpViewAdminWindow(oOwner, oProject): the room (RFP) view filters: the types of
	/// rfp_view_type and, per type, the group elements of rfp_view.
	/// </summary>
	public RfpViewAdminWindow(object oOwner, Torvoza.Galtenix.Classes.Project oProject)
		: base(oOwner, oProject) {
		this.Caption = Languages.Language.GetLang("LANG_VIEW_FILTER");
		_SetPanes(new RFPViewFilterAdminDetailWindow(this, oProject, "rfp_view", "rfp_view_type", "type"),
			new DynamicViewFilterSelectionWindow(this, oProject, oProject.RFPWindowCache, new RfpViewFilter(oProject), "rfp_view", "rfp_view_type"));
	}

	[ClipperCallingConvention(new string[] { "oE" })]
	public override __Usual QueryClose(params __Usual[] args) {
		__Usual a1 = args == null || args.Length < 1 ? __Usual._NIL : args[0];
		if (base.QueryClose(a1)) {
			if (!Functions.Empty(this.oProject)) {
				((RoomManager) this.oProject.RoomManager).LoadRfpViewFilter();
			}
			return true;
		}
		return false;
	}
}
