using System;
using XSharp;
using Domain;
using Torvoza.Galtenix.Classes;
using Room = Torvoza.Galtenix.Classes.Room;
using static XSharp.RT.Functions;

/// <summary>
/// The commands of the room list's menus, named by the symbols of their actions (menu action table)
/// and of the equipment sub-menus (EquipmentCreationMenu: the symbol with "ListType" appended, the
/// list type in the label's cargo). Each works on the selected rooms, then updates their rows.
/// </summary>
public partial class RoomItemListWindow
{
    /// <summary>
    /// RoomItemListWindow(oOwner, oProject): the room list over the project's room manager, its list
    /// view built with the room's function number and name (as the other list windows build theirs).
    /// </summary>
    public RoomItemListWindow(object oOwner, Project oProject)
        : base(oOwner, oProject)
    {
        oManager = (RoomManager)oProject.RoomManager;
        AddSimpleColumnCON(Languages.Language.GetLang("LANG_ROOM_FUNC_NO"), new __Symbol("ROOMFUNCTIONNUMBER"), 12);
        AddSimpleColumnCON(Languages.Language.GetLang("LANG_NAME"), new __Symbol("NAME"), 30);
        BuildListView();
    }

    public virtual void CreateUniqueRFP(params __Usual[] a) => _ForSelectedRooms(o => o.CreateUniqueRFP());

    public virtual void CreateStandardRFP(params __Usual[] a) => _FromTemplate(oManager.SelectStandardRoomRFPTemplate(), (o, n) => o.CreateStandardRFP(n));

    public virtual void CreateDerivedRFP(params __Usual[] a) => _FromTemplate(oManager.SelectStandardRoomRFPTemplate(), (o, n) => o.CreateDerivedRFP(n));

    public virtual void CreateCopiedRFP(params __Usual[] a) => _FromTemplate(oManager.SelectStandardRoomRFPTemplate(), (o, n) => o.CreateCopiedRFP(n));

    public virtual void DeleteRFP(params __Usual[] a) => _ForSelectedRooms(o => o.DeleteRFP());

    public virtual void CreateUniqueRoomSurfaceTreatment(params __Usual[] a) => _ForSelectedRooms(o => o.CreateUniqueRoomSurfaceTreatment());

    public virtual void CreateStandardRoomSurfaceTreatment(params __Usual[] a) => _FromTemplate(oManager.SelectStandardRoomSurfaceTreatmentTemplate(), (o, n) => o.CreateStandardRoomSurfaceTreatment(n));

    public virtual void CreateDerivedRoomSurfaceTreatment(params __Usual[] a) => _FromTemplate(oManager.SelectStandardRoomSurfaceTreatmentTemplate(), (o, n) => o.CreateDerivedRoomSurfaceTreatment(n));

    public virtual void CreateCopiedRoomSurfaceTreatment(params __Usual[] a) => _FromTemplate(oManager.SelectStandardRoomSurfaceTreatmentTemplate(), (o, n) => o.CreateCopiedRoomSurfaceTreatment(n));

    public virtual void DeleteRoomSurfaceTreatment(params __Usual[] a) => _ForSelectedRooms(o => o.DeleteRoomSurfaceTreatment());

    /// <summary>Opens the selected room's requirements (the room dialog, through the room manager).</summary>
    public virtual void EditRFP(params __Usual[] a)
    {
        oManager.EditRFP(GetSelectedRoom(), this, false);
    }

    /// <summary>Unmarks the selected marked rooms (the room manager asks first), then reloads the list.</summary>
    public virtual void UnmarkRoom(params __Usual[] a)
    {
        oManager.UnmarkRooms(GetSelectedRooms());
        RefreshListView();
    }

    /// <summary>The open drop-down's entry of one equipment list type: opens the selected room's list.</summary>
    public virtual void OpenEquipmentList(params __Usual[] a) => _OpenRoomArticleQuantityWindowListType(a);

    public virtual void _OpenRoomArticleQuantityWindowListType(params __Usual[] a)
    {
        oManager.OpenRoomArticleQuantityWindow(GetSelectedRoom(), this, _ListTypeOf(a), false);
    }

    public virtual void _OpenRoomArticleQuantityWindowNewWindowListType(params __Usual[] a)
    {
        oManager.OpenRoomArticleQuantityWindow(GetSelectedRoom(), this, _ListTypeOf(a), true);
    }

    public virtual void _CreateUniqueEquipmentListType(params __Usual[] a)
    {
        oManager.CreateUniqueEquipment(new __Usual(GetSelectedRooms()), this, _ListTypeOf(a));
        UpdateSelectedItems();
    }

    public virtual void _CreateStandardEquipmentListType(params __Usual[] a)
    {
        EquipmentListType oListType = _ListTypeOf(a);
        _FromTemplate(oManager.SelectStandardRoomEquipmentTemplate(oListType), (o, n) => o.CreateStandardEquipment(n, oListType));
    }

    public virtual void _CreateDerivedEquipmentListType(params __Usual[] a)
    {
        EquipmentListType oListType = _ListTypeOf(a);
        _FromTemplate(oManager.SelectStandardRoomEquipmentTemplate(oListType), (o, n) => o.CreateDerivedEquipment(n, oListType));
    }

    public virtual void _DeleteEquipmentListType(params __Usual[] a)
    {
        EquipmentListType oListType = _ListTypeOf(a);
        _ForSelectedRooms(o => o.DeleteEquipment(oListType));
    }

    protected VO.MenuCommandEvent oMenuCommandEvent;

    /// <summary>
    /// Keeps the command's event while VO runs the method its label names: the equipment list entries
    /// carry their list type in the label's cargo.
    /// </summary>
    public override __Usual MenuCommand(params __Usual[] args)
    {
        oMenuCommandEvent = args != null && args.Length > 0 ? __Usual.ToObject(args[0]) as VO.MenuCommandEvent : null;
        return base.MenuCommand(args);
    }

    /// <summary>The list type the current menu command's label carries (its hyper label cargo).</summary>
    protected virtual EquipmentListType _ListTypeOf(__Usual[] a)
    {
        VO.HyperLabel oLabel = oMenuCommandEvent?.HyperLabel;
        return oLabel is HyperLabelWithCargo oCargoLabel ? (EquipmentListType)__Usual.ToObject(oCargoLabel.Cargo) : null;
    }

    /// <summary>Runs the action for the chosen template (a standard room id); none chosen (0) does nothing.</summary>
    protected virtual void _FromTemplate(int nStdRoomId, Action<Room, int> oAction)
    {
        if (nStdRoomId > 0)
        {
            _ForSelectedRooms(o => oAction(o, nStdRoomId));
        }
    }

    protected virtual void _ForSelectedRooms(Action<Room> oAction)
    {
        __Array aRooms = GetSelectedRooms();
        for (int i = 0; i < (int)ALen(aRooms); i++)
        {
            oAction((Room)__Usual.ToObject(aRooms[i]));
        }
        UpdateSelectedItems();
    }
}
