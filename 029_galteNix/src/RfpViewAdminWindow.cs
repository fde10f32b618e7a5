using XSharp;
using XSharp.Internal;
using XSharp.RT;

public class RfpViewAdminWindow : DynamicViewFilterAdminWindow {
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
