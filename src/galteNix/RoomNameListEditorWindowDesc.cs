using Languages;
using Torvoza.Galtenix.Classes;
using XSharp;
using static XSharp.RT.Functions;

/// <summary>
/// The descriptions of the chosen room name (room_name_description); choosing one tells the
/// owner (RoomNameChanged), which shows the rooms of that name and description.
/// </summary>
public class RoomNameListEditorWindowDesc : DBRecordListWindow
{
    protected RoomNameRecordName oNameRec;

    public RoomNameListEditorWindowDesc(object oOwner, Project oProject)
        : base(oOwner, oProject, Language.GetLang("LANG_DESCRIPTION"))
    {
        aListViewColumFields = new __Array(new __Usual[] { "Value" });
        aListViewColumNames = new __Array(new __Usual[] { Language.GetLang("LANG_DESCRIPTION") + ":" });
        aListViewColumWidth = new __Array(new __Usual[] { 30 });
        BuildListView();
    }

    public virtual RoomNameRecordName NameRec
    {
        set
        {
            oNameRec = value;
            RefreshListView();
        }
    }

    public override __Usual ListViewSelectionChanged(params __Usual[] args)
    {
        base.ListViewSelectionChanged(args);
        Send(Owner, "RoomNameChanged", new __Usual(GetSelectedDBRecord()), false);
        return __Usual._NIL;
    }

    /// <summary>Reads the descriptions of the name again and rebuilds the list.</summary>
    public override void RefreshListView(params __Usual[] args)
    {
        aItems = new __Array();
        if (oNameRec != null)
        {
            var oQuery = new SQLQuery("SELECT description FROM room_name_description WHERE name = ? ORDER BY description", new __Array(new __Usual[] { oNameRec.Value }));
            while (oQuery.Success && !oQuery.EOF)
            {
                var oDesc = new RoomNameRecordDesc(oProject, "", "", 0);
                oDesc.Load(oQuery);
                oDesc.Name = oNameRec.Value;
                AAdd(aItems, new __Usual(oDesc));
                oQuery.Skip(1);
            }
            oQuery.Close();
        }
        base.RefreshListView();
    }
}
