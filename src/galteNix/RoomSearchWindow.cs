using XSharp;
using Languages;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;

/// <summary>
/// The search tab of the room chooser (RoomChooseDialog): rooms whose number or name match the
/// search text, limited by the caller's condition, in this project or in all projects.
/// </summary>
public class RoomSearchWindow : DBItemChooseDialogSearchWindow
{
    private static readonly __Symbol SymbolDbItem = new __Symbol("DBITEM");

    public RoomSearchWindow(object oOwner, Project oProject, string cWhereCondition, bool lAllProjects, __Array aWhereParams, bool lMultiSelection)
        : base(new __Usual(oOwner), new __Usual(oProject))
    {
        ((DBRecordListWindow2)oListWin).AddAccessColumn(Language.GetLang("LANG_ROOM_FUNC_NO"), SymbolDbItem, "RoomFunctionNumber", 120, "C", 0);
        ((DBRecordListWindow2)oListWin).AddAccessColumn(Language.GetLang("LANG_NAME"), SymbolDbItem, "Name", 250, "C", 0);
        oListWin.BuildListView();

        // The same columns as RoomItemFactory's query, since the factory builds each room from the
        // row. The query ends open so the base class can append its search terms.
        cSearchString = "SELECT r.*, room_rfp_type(r.id), room_surface_treatment_type(r.id) as room_surface_treatment_type_text, (SELECT room_function_structure.gross_net_factor FROM room_function_structure WHERE room_function_structure.id = r.level) as gross_net_factor, (SELECT count(*)>0 FROM room_equipment_type WHERE room_id=r.id) as hasanyequipmentlists " +
            " FROM room r JOIN room_function_structure f ON (r.level=f.id) WHERE ";
        if (!lAllProjects)
        {
            cSearchString += "f.project_id=? AND ";
            AAdd(aSearchParams, oProject.Number);
        }
        if (!Empty(cWhereCondition))
        {
            cSearchString += "(" + cWhereCondition + ") AND ";
            if (aWhereParams != null)
            {
                for (int i = 0; i < ALen(aWhereParams); i++)
                {
                    AAdd(aSearchParams, aWhereParams[i]);
                }
            }
        }
        aSearchAttr = new __Array(new __Usual[] { "r.room_func_no", "r.name" });
        cSearchOrderAttr = "r.room_func_no";

        oItemFactory = new RoomItemFactory(oProject);

        if (lMultiSelection)
        {
            ListWindow.MultipleSelect = true;
        }
    }
}
