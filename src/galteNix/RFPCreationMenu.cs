using XSharp;
using static syriVik.Functions;

/// <summary>
/// The room list's requirements (RFP) sub-menu: create unique, standard, derived or copied
/// requirements for the selected rooms, or delete them. RoomItemListWindow enables the items by
/// the rooms' RFP type when the menu opens; the items are the actions of the menu action table.
/// </summary>
public class RFPCreationMenu : DynamicMenu
{
    /// <summary>RFPCreationMenu(oProject, nPermissionGroup).</summary>
    public RFPCreationMenu(params __Usual[] args) : base(args)
    {
    }

    public override void BuildMenu(__Array aAIDs)
    {
        AppendItem(ID_IDM_FIX_AREA_POS_HEIGHT);
        AppendItem(ID_IDM_RFP_NEGATIVE_VALUES);
        AppendItem(ID_IDM_RFP_WARNING);
        AppendItem(ID_IDM_ENABLERFP);
        AppendItem(-1);
        AppendItem(ID_IDM_DELETE_RFP);
    }
}

/// <summary>
/// The room list's surface finishes sub-menu, like RFPCreationMenu: create unique, standard, derived
/// or copied surface finishes for the selected rooms, or delete them; enabled by the rooms' finish
/// type when it opens.
/// </summary>
public class RoomSurfaceTreatmentCreationMenu : DynamicMenu
{
    /// <summary>RoomSurfaceTreatmentCreationMenu(oProject, nPermissionGroup).</summary>
    public RoomSurfaceTreatmentCreationMenu(params __Usual[] args) : base(args)
    {
    }

    public override void BuildMenu(__Array aAIDs)
    {
        AppendItem(ID_IDM_FIX_FINISH_AREA_POS_HEIGHT);
        AppendItem(ID_IDM_FINISH_NEGATIVE_VALUES);
        AppendItem(ID_IDM_FINISH_WARNING);
        AppendItem(ID_IDM_ENABLE_FINISH);
        AppendItem(-1);
        AppendItem(ID_IDM_DELETE_FINISH);
    }
}
