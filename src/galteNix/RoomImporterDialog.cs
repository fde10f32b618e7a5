/*
 * Shared base for room import dialogs. Initialize draws a folder group and an options group and
 * creates the fields that subclasses read in DoActions. LoadRoomsMaps loads the project's
 * non-deleted rooms and indexes them by the identifier chosen in the combo box, uppercased.
 * Initialize must run before LoadRoomsMaps, because LoadRoomsMaps reads oOptions.
 */
using System;
using System.Collections.Generic;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using VO;
using XSharp;
using static Languages.Language;

public abstract class RoomImporterDialog : FileImportDialog
{
    /// <summary>
    /// Key is the uppercased room identifier. The value is a list because several rooms can share
    /// an identifier.
    /// </summary>
    protected Dictionary<string, List<Room>> oAllRooms;
    protected GUIElementText oGEComment;
    protected GUIElementComboBox oOptions;
    protected GUIElementLogical oGEDeleteExisting;
    protected GUIElementText oGESplitChar;

    public RoomImporterDialog(IntPtr oOwner, Project oProject) : base(oOwner, oProject)
    {
    }

    protected virtual void LoadRoomsMaps()
    {
        string cID = "";
        // Rebuilt on every call. If the query fails, the map stays empty.
        oAllRooms = new Dictionary<string, List<Room>>();
        IdOption e;
        // The option is read once, so every room in this load is keyed the same way.
        e = (IdOption)__Usual.ToObject(oOptions.Control.Value);
        // Bound to the project number, and rows are ordered by room_func_no, so rooms that share a
        // key are listed in that order.
        SQLQuery oQuery = new SQLQuery("SELECT r.*, room_rfp_type(r.id), room_surface_treatment_type(r.id) as room_surface_treatment_type_text, (SELECT room_function_structure.gross_net_factor FROM room_function_structure WHERE room_function_structure.id = r.level) as gross_net_factor, (SELECT count(*)>0 FROM room_equipment_type WHERE room_id=r.id) as hasanyequipmentlists  FROM room r JOIN room_function_structure f ON (r.level=f.id) WHERE f.project_id = ? AND deleted IS FALSE ORDER BY room_func_no", new __Array(new __Usual[] { (__Usual)oProject.Number }));
        if (!oQuery.Success)
        {
            oQuery.Close();
            return;
        }
        while (!oQuery.EOF)
        {
            Room oRoom;
            oRoom = new Room((int)oQuery.FieldGetByName("id"), oProject, oQuery, true);
            if (e == IdOption.RoomId)
            {
                int nId = oRoom.ID;
                // Room ids are keyed as decimal strings, for example 42 becomes "42".
                cID = nId.ToString();
            }
            else
            {
                if (e == IdOption.RoomFunctionNumber)
                {
                    cID = oRoom.RoomFunctionNumber;
                }
                else if (e == IdOption.ArchitectNumber)
                {
                    cID = oRoom.ArcitectNumber;
                }
                else if (e == IdOption.UserRoomNumber)
                {
                    cID = oRoom.UserRoomNumber;
                }
            }
            // Makes matching case-insensitive: "b.12" and "B.12" share the key "B.12", just as
            // file names are uppercased before lookup.
            cID = cID.ToUpper();

            if (oAllRooms.ContainsKey(cID))
            {
                oAllRooms[cID].Add(oRoom);
            }
            else
            {
                oAllRooms.Add(cID, new List<Room> { oRoom });
            }

            // Advances to the next row; the loop ends at EOF.
            oQuery.Skip(1);
        }
        oQuery.Close();
    }

    protected void Initialize(string cDeleteExistingLabel, string cCommentLabel)
    {
        DynamicGUIDrawer oDrawer;
        DrawerProperties oProperties;
        int nLeftColumnW = 250;

        // Width left for wide controls after the label column. For example, a canvas width of 484
        // gives 484 - 250 - 22 - 10 = 202.
        int canvasWidth = (int)(IVarGet(__Usual.ToObject(CanvasArea), "width") - nLeftColumnW - 22 - 10);

        oProperties = new DrawerProperties();
        oProperties.ColumnWidth = new __Array(new __Usual[] { nLeftColumnW });
        oProperties.DrawBorder = true;
        oProperties.BorderLabel = GetLang("LANG_FOLDER");
        oDrawer = new DynamicGUIDrawer(new __Usual(oProperties));

        oDrawer.Add(GetLang("LANG_SELECT_FOLDER") + ":", new __Usual(oGEFolderButton = new GUIElementButton("ChooseFolder", 2, "", "", new __Usual(new Dimension(canvasWidth, 20)))));

        oDrawer.Add(GetLang("LANG_INCLUDE_SUB_DIRECTORIES") + ":", new __Usual(oGEIncludeSubDirs = new GUIElementLogical()));
        BoundingBox oBoundingBox;
        // The first group sits just below the top of the canvas. Its bounding box is kept to place
        // the second group.
        oBoundingBox = oDrawer.Draw(new __Usual(this), new __Usual(new Point(5, IVarGet(__Usual.ToObject(CanvasArea), "Top") - 10)));

        oProperties.BorderLabel = GetLang("LANG_SELECT_OPTIONS");
        DynamicGUIDrawer oDrawer2 = new DynamicGUIDrawer(new __Usual(oProperties));
        __Array o = new __Array(new __Usual[0]);
        // Each entry pairs a label with an IdOption value, which LoadRoomsMaps reads back from the
        // control.
        AAdd(o, new __Array(new __Usual[] { GetLang("LANG_ROOM_FUNC_NO_LONG"), new __Usual(IdOption.RoomFunctionNumber) }));
        AAdd(o, new __Array(new __Usual[] { GetLang("LANG_ACTUAL_ROOMNUMBER_SHORT"), new __Usual(IdOption.ArchitectNumber) }));
        AAdd(o, new __Array(new __Usual[] { GetLang("LANG_USERROOMNO"), new __Usual(IdOption.UserRoomNumber) }));
        AAdd(o, new __Array(new __Usual[] { GetLang("LANG_ROOM_ID"), new __Usual(IdOption.RoomId) }));
        oOptions = new GUIElementComboBox(o, 4, new __Usual(new Dimension(210, 20)), "", false);
        oOptions.DefaultVal = new __Usual(IdOption.RoomFunctionNumber);
        oDrawer2.Add(GetLang("LANG_IDENTIFICATION_OPTION_FOR_ROOM"), new __Usual(oOptions));

        oDrawer2.Add(GetLang("LANG_SPLIT_CHAR"), new __Usual(oGESplitChar = new GUIElementText(new __Usual(new Dimension(20, 20)))));

        oDrawer2.Add(cDeleteExistingLabel, new __Usual(oGEDeleteExisting = new GUIElementLogical()));
        oDrawer2.Add(cCommentLabel, new __Usual(oGEComment = new GUIElementText(new __Usual(new Dimension(canvasWidth, 20)))));
        // Shares the first group's left edge and is offset by 10 from its bottom edge.
        oDrawer2.Draw(new __Usual(this), new __Usual(new Point(oBoundingBox.Left, oBoundingBox.Bottom - 10)));
        AddButtons(false);
    }

    private enum IdOption
    {
        RoomId = 0,
        RoomFunctionNumber = 1,
        ArchitectNumber = 2,
        UserRoomNumber = 3
    }
}
