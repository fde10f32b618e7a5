using Languages;
using Torvoza.Galtenix.Classes;
using XSharp;
using static XSharp.RT.Functions;

/// <summary>
/// The room names of the room name editor (room_name); choosing one tells the owner
/// (RoomNameChanged), which shows its descriptions and rooms.
/// </summary>
public class RoomNameListEditorWindowName : DBRecordListWindow
{
    public RoomNameListEditorWindowName(object oOwner, Project oProject)
        : base(oOwner, oProject, Language.GetLang("LANG_NAME"))
    {
        aListViewColumFields = new __Array(new __Usual[] { "Value" });
        aListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_NAME") + ":" });
        aListViewColumWidth = new __Array(new __Usual[] { 30 });
        BuildListView();
        RefreshListView();
    }

    /// <summary>The loaded record of the name, or null when the list has none.</summary>
    public virtual RoomNameRecordName GetNameRecord(string cName)
    {
        for (int i = 0; i < aItems.Length; i++)
        {
            var oName = (RoomNameRecordName)__Usual.ToObject(aItems[i]);
            if (oName.Value == cName)
            {
                return oName;
            }
        }
        return null;
    }

    public override __Usual ListViewSelectionChanged(params __Usual[] args)
    {
        base.ListViewSelectionChanged(args);
        Send(Owner, "RoomNameChanged", new __Usual(GetSelectedDBRecord()), false);
        return __Usual._NIL;
    }

    /// <summary>Reads the names again and rebuilds the list.</summary>
    public override void RefreshListView(params __Usual[] args)
    {
        aItems = new __Array();
        var oQuery = new SQLQuery("SELECT name FROM room_name ORDER BY name", new __Array());
        while (oQuery.Success && !oQuery.EOF)
        {
            var oName = new RoomNameRecordName(oProject, "", "", 0);
            oName.Load(oQuery);
            AAdd(aItems, new __Usual(oName));
            oQuery.Skip(1);
        }
        oQuery.Close();
        base.RefreshListView();
    }
}
