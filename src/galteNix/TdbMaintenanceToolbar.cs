/*
 * Builds the maintenance toolbar from items 1296, 1297, 1298 and 1304, each appended and
 * registered against the given menu.
 */
using Array = XSharp.__Array;
using Variant = XSharp.__Usual;
using VO;

public class TdbMaintenanceToolbar : _ToolBar {
    public TdbMaintenanceToolbar(Variant oProject, Variant nGroup, _Menu oMenu) : base(oProject, nGroup)
    {
        AppendItemAndRegister(1296, oMenu);
        AppendItemAndRegister(1297, oMenu);
        AppendItemAndRegister(1298, oMenu);
        AppendItemAndRegister(1304, oMenu);
    }
}
