/*
 * Lets the user pick a standard room or a room template from the standard_room table, with radio
 * buttons choosing which kind is listed. The constructor stores the flags and the equipment list
 * types, then ConfigureDialog drops choices the project has switched off, shrinks the list view to
 * make room, builds the radio group, picks a default value and fills the list. FillListView turns
 * the current radio value into a SQL query, and ButtonClick calls it again whenever a radio button
 * is clicked. The radio values are fixed: 1 all, 2 standard rooms, 3 RFP templates, 4 surface
 * treatment templates, and EQUIPMENT_TEMPLATE_BASE plus the list index for each equipment list
 * type.
 */
using VO;
using XSharp;
using System.Collections;
using System.Collections.Generic;
using XSharp.RDD;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using Library_XSharp;
using Desktop.Common.Dialogs.Legacy;
using Domain;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

/// <summary>
/// Skjema StandardRoomSelectorDialog
/// </summary>
public class StandardRoomSelectorDialog : ListSelectorDialog
{
    private const int OA_NOT_ALIGNED = 0;
    private const int OA_ALIGN_HEIGHT_WIDTH = 1408;
    private const int WS_CLIPSIBLINGS = 0x04000000;
    private const int WS_EX_TRANSPARENT = 0x00000020;

    /// <summary>
    /// Radio value of the first equipment list type; type i gets this value plus i, and
    /// FillListView subtracts it to get the index back.
    /// </summary>
    private int EQUIPMENT_TEMPLATE_BASE;

    protected RadioButtonGroup oRB;
    protected Project oProject;
    protected bool lShowAll;
    protected bool lShowStandardRooms;
    protected bool lShowRFPTemplates;
    /// <summary>
    /// ConfigureDialog may clear the template flags and lShowAll, so after construction they tell
    /// which choices are actually on screen.
    /// </summary>
    protected bool lShowRoomSurfaceTreatmentTemplates;

    /// <summary>
    /// Null means no equipment template choices; ConfigureDialog reads the count to size and fill
    /// the radio group.
    /// </summary>
    private IList<EquipmentListType> oEquipmentListTypes;

    /// <summary>
    /// The chooser of standard rooms and templates: which kinds it offers (all, standard rooms,
    /// the templates of the given equipment list types, RFP and surface treatment templates) as
    /// radio buttons over the list.
    /// </summary>
    public StandardRoomSelectorDialog(Window oOwner, Project oProject, bool lShowAll, bool lShowStandardRooms, IList<EquipmentListType> oEquipmentListTypes, bool lShowRFPTemplates, bool lShowRoomSurfaceTreatmentTemplates)
        : base(oOwner)
    {
        this.oProject = oProject;
        this.lShowAll = lShowAll;
        this.lShowStandardRooms = lShowStandardRooms;
        this.oEquipmentListTypes = oEquipmentListTypes;
        this.lShowRFPTemplates = lShowRFPTemplates;
        this.lShowRoomSurfaceTreatmentTemplates = lShowRoomSurfaceTreatmentTemplates;
        // The radio values 1-4 are the fixed choices; the equipment list types follow them.
        EQUIPMENT_TEMPLATE_BASE = 5;
        // Runs after every field is set because it reads them all, and it ends by filling the
        // list.
        ConfigureDialog();
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oEvent" })]
    public override __Usual ButtonClick(params __Usual[] args)
    {
        __Usual oEvent = (args?.Length ?? 0) >= 1 ? args[0] : __Usual._NIL;

        // The base handles the click first; only a radio button click refills the list for the new
        // value.
        base.ButtonClick(oEvent);
        if (IsInstanceOf(__Usual.ToObject(IVarGet(__Usual.ToObject(oEvent), "Control")), "RADIOBUTTON"))
        {
            FillListView(null);
        }

        return __Usual._NIL;
    }

    public override void FillListView(SQLQuery oQuery) 
    {
        string sqlstr = "";
        int index;
        __Array sqlparam = null;

        // Value 1 lists plain rooms (template_type NULL) plus each template kind whose flag is
        // still set; only the first equipment list type's id is bound here, whatever the count.
        if (oRB.Value == 1)
        {
            sqlstr = "SELECT id, room_func_no, name, programmed_sqm FROM standard_room " +
                " WHERE template_type IS NULL ";

            if (oEquipmentListTypes != null)
            {
                sqlstr += " OR (template_type = 'E' AND equipment_list_type_id = ?)";
                sqlparam = new __Array {oEquipmentListTypes[0].Id};
            }
            if (lShowRFPTemplates)
            {
                sqlstr += " OR template_type = 'R'";
            }
            if (lShowRoomSurfaceTreatmentTemplates)
            {
                sqlstr += " OR template_type = 'S'";
            }

            sqlstr += " ORDER BY room_func_no";
        }
        else if (oRB.Value == 2)
        {
            sqlstr = "SELECT * FROM standard_room WHERE template_type IS NULL ORDER BY room_func_no";
        }
        else if (oRB.Value == 3)
        {
            sqlstr = "SELECT * FROM standard_room WHERE template_type='R' ORDER BY room_func_no";
        }
        else if (oRB.Value == 4)
        {
            sqlstr = "SELECT * FROM standard_room WHERE template_type='S' ORDER BY room_func_no";
        }
        else if (oEquipmentListTypes.Count > 1)
        {
            sqlstr = "SELECT * FROM standard_room WHERE template_type='E' AND equipment_list_type_id = ? ORDER BY room_func_no";
            index = oRB.Value - EQUIPMENT_TEMPLATE_BASE;
            sqlparam = new __Array { oEquipmentListTypes[index].Id};
        }
        else
        {
            sqlstr = "SELECT * FROM standard_room WHERE template_type='E' AND equipment_list_type_id = ? ORDER BY room_func_no";
            sqlparam = new __Array {oEquipmentListTypes[0].Id};
        }

        // Any query passed in is replaced. The list is refilled only when the query succeeds, and
        // the query is closed either way.
        oQuery = new SQLQuery(sqlstr, sqlparam);

        if (oQuery.Success)
        {
            base.FillListView(oQuery);
        }

        oQuery.Close();
    }

    private void ConfigureDialog() 
    {
        __Array aMembers;
        int i;
        int nHeight = 20;
        int nNext;
        // Equipment radio buttons exist only when list types were given.
        var lCreateRadiogroup = oEquipmentListTypes != null;

        // The project switches are checked only when standard rooms are shown; otherwise the
        // template flags stay as passed.
        if (lShowStandardRooms) 
        {
            if (lCreateRadiogroup && !oProject.IsEnableEquipmentTemplates)
            {
                lCreateRadiogroup = false;
            }

            if (lShowRFPTemplates && !oProject.IsEnableRFPTemplates)
            {
                lShowRFPTemplates = false;
            }

            if (lShowRoomSurfaceTreatmentTemplates && !oProject.IsEnableRoomSurfaceTreatmentTemplates)
            {
                lShowRoomSurfaceTreatmentTemplates = false;
            }
        }

        // With standard rooms as the only kind left, "all" would run the same query as value 2, so
        // that button is left out.
        if (lShowAll && lShowStandardRooms && !lCreateRadiogroup && !lShowRFPTemplates && !lShowRoomSurfaceTreatmentTemplates)
        {
            lShowAll = false;
        }

        Caption = Language.GetLang("LANG_SHOW");
        // The id field gets an empty header and width 0, so it is not shown in a visible column.
        aListViewColumFields = new __Array {"room_func_no", "name", "programmed_sqm", "id"};
        aListViewColumNames = new __Array {Language.GetLang("LANG_CODE"), Language.GetLang("LANG_STANDARDROOMNAME"), Language.GetLang("LANG_STANDARDROM_AREA"), ""};
        aListViewColumWidth = new __Array {8, 16, 8, 0};

        BuildListView();

        // nHeight starts at 20 and adds 20 per radio button: "all", standard rooms and two
        // equipment types give 20 + 20 + 20 + 40 = 100.
        if (lShowAll) 
        {
            nHeight = nHeight + 20;
        }

        if (lShowStandardRooms) 
        {
            nHeight = nHeight + 20;
        }

        if (lCreateRadiogroup)
        {
            nHeight = nHeight + 20 * oEquipmentListTypes.Count;
        }

        if (lShowRFPTemplates) 
        {
            nHeight = nHeight + 20;
        }

        if (lShowRoomSurfaceTreatmentTemplates)
        {
            nHeight = nHeight + 20;
        }

        // Alignment is switched off while the list shrinks by nHeight + 20 and restored
        // afterwards.
        oListView.OwnerAlignment = OA_NOT_ALIGNED;
        oListView.Size = new Dimension(IVarGet(__Usual.ToObject(oListView.Size), "Width"), IVarGet(__Usual.ToObject(oListView.Size), "Height") - nHeight - 20);
        oListView.OwnerAlignment = OA_ALIGN_HEIGHT_WIDTH;

        // nNext keeps the full height for the group box, since nHeight now drops by 20 after each
        // button is placed.
        nNext = nHeight;
        aMembers = new __Array();

        // Each button sits at list height + nHeight + 10 with nHeight falling, so buttons added
        // earlier sit lower. With nHeight 100 and list height H: "all" at H + 110, standard rooms
        // at H + 90, equipment types at H + 70 and H + 50, inside a box from H + 45 that is 100
        // high.
        if (lShowAll)
        {
            AAdd(aMembers, new __Array (new __Usual[] { new RadioButton(
                this, 
                234,
                new Point(15, IVarGet(__Usual.ToObject(oListView.Size), "Height") + nHeight + 10),
                new Dimension(200, 20),
                Language.GetLang("LANG_ALL"),
                WS_CLIPSIBLINGS
                ), 1}));
            nHeight = nHeight - 20;
        }

        // Each member pairs a button with its radio value; values 1 to 4 do not shift when earlier
        // choices are hidden, which FillListView relies on.
        if (lShowStandardRooms)
        {
            AAdd(aMembers, new __Array (new __Usual[] { new RadioButton(
                this, 
                345,
                new Point(15, IVarGet(__Usual.ToObject(oListView.Size), "Height") + nHeight + 10),
                new Dimension(200, 20),
                Language.GetLang("LANG_STANDARD_ROOM"),
                WS_CLIPSIBLINGS
                ), 2}));
            nHeight = nHeight - 20;
        }

        if (lShowRFPTemplates)
        {
            AAdd(aMembers, new __Array (new __Usual[] { new RadioButton(
                this, 
                567,
                new Point(15, IVarGet(__Usual.ToObject(oListView.Size), "Height") + nHeight + 10),
                new Dimension(200, 20),
                Language.GetLang("LANG_RFP_TEMPLATES"),
                WS_CLIPSIBLINGS
                ), 3}));
            nHeight = nHeight - 20;
        }

        if (lShowRoomSurfaceTreatmentTemplates)
        {
            AAdd(aMembers, new __Array (new __Usual[] { new RadioButton(
                this, 
                568,
                new Point(15, IVarGet(__Usual.ToObject(oListView.Size), "Height") + nHeight + 10),
                new Dimension(200, 20),
                Language.GetLang("LANG_ROOM_SURFACE_TREATMENT_TEMPLATES"),
                WS_CLIPSIBLINGS
                ), 4}));
            nHeight = nHeight - 20;
        }

        if (lCreateRadiogroup)
        {
            for (i = 0; i <= oEquipmentListTypes.Count - 1; i++) 
            {
                // The caption is the list type's name followed by the lowercased templates text.
                AAdd(aMembers, new __Array(new __Usual[] { new RadioButton(
                    this, 
                    456,
                    new Point(15, IVarGet(__Usual.ToObject(oListView.Size), "Height") + nHeight + 10),
                    new Dimension(200, 20),
                    EscapeAmpersand(oEquipmentListTypes[i].Name) + " " + XSharp.Core.Functions.Lower(Language.GetLang("LANG_TEMPLATES")),
                    WS_CLIPSIBLINGS
                ), EQUIPMENT_TEMPLATE_BASE + i}));
                nHeight = nHeight - 20;
            }
        }

        oRB = new RadioButtonGroup(
            this, 
            123,
            new Point(10, IVarGet(__Usual.ToObject(oListView.Size), "Height") + 45),
            new Dimension(270, nNext),
            Language.GetLang("LANG_SHOW")
        );

        oRB.SetExStyle(WS_EX_TRANSPARENT, true);
        oRB.SetStyle(WS_CLIPSIBLINGS, true);
        oRB.FillUsing(aMembers);

        // Default order is standard rooms, RFP, surface treatment, first equipment type, then 1;
        // with no choices at all, value 1 still lists plain rooms only.
        if (lShowStandardRooms)
        {
            oRB.Value = 2;
        }
        else if (lShowRFPTemplates)
        {
            oRB.Value = 3;
        }
        else if (lShowRoomSurfaceTreatmentTemplates)
        {
            oRB.Value = 4;
        }
        else if (lCreateRadiogroup)
        {
            oRB.Value = EQUIPMENT_TEMPLATE_BASE;
        }
        else
        {
            oRB.Value = 1;
        }

        oRB.Show();

        // Fills the list for the default value; later refills come from ButtonClick.
        FillListView(null);
    }
}
