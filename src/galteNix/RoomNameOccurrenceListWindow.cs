using Languages;
using Torvoza.Galtenix.Classes;
using XSharp;

/// <summary>
/// The rooms of the chosen room name (and description) in the room name editor; EditRoomNames
/// renames the selected ones.
/// </summary>
public class RoomNameOccurrenceListWindow : DBRecordListWindow
{
    public RoomNameOccurrenceListWindow(object oOwner, Project oProject)
        : base(oOwner, oProject, Language.GetLang("LANG_ROOMS"))
    {
        aListViewColumFields = new __Array(new __Usual[] { "RoomFunctionNumber", "Name", "Description" });
        aListViewColumNames = new __Array(new __Usual[] {
            Language.GetLang("LANG_ROOM_FUNC_NO") + ":", Language.GetLang("LANG_NAME") + ":", Language.GetLang("LANG_DESCRIPTION") + ":" });
        aListViewColumWidth = new __Array(new __Usual[] { 12, 20, 20 });
        BuildListView();
        var oContextMenu = new ContextMenu(new __Array(), new __Usual(oProject), 2, 2);
        oContextMenu.AddItem(Language.GetLang("LANG_EDIT") + "...", new __Symbol("EditRoomNames"), 2, true);
        oListView.ContextMenu = oContextMenu;
    }

    /// <summary>The context menu's Edit goes to the editor window, which renames the rooms.</summary>
    public virtual void EditRoomNames(params __Usual[] args)
    {
        XSharp.RT.Functions.Send(Owner, "EditRoomNames");
    }

    public virtual __Array GetSelectedRooms()
    {
        return GetSelectedDBRecords();
    }
}
