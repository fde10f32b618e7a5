/*
 * Opens a three-pane room name editor for a project and applies a name and description chosen in a
 * dialog to several rooms at once. Start stores the project, refuses to open when the room manager
 * has no level names, and otherwise hands BuildWindow to the dialog service so the window is built
 * with that project. The window shows name records, descriptions and occurrences side by side;
 * RoomNameChanged feeds the occurrence pane and the description pane from the record picked in a
 * list. EditRoomNames works on the rooms selected in the occurrence pane, saves them, records a
 * new description if needed and reselects the name. Destroy raises DialogClosingEvent with 0
 * before the base teardown.
 */
using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;
using Languages;
using Library_XSharp;
using Torvoza.Galtenix.Classes;
using VO;
using XSharp;
using static XSharp.RT.Functions;
using static Library_XSharp.Functions;

/// <summary>
/// Skjema RoomNameEditorViewWindow
/// </summary>
public class RoomNameEditorViewWindowStarter
{
    /// <summary>
    /// Set by Start; BuildWindow reads it later, so the window receives the project stored by the
    /// last Start call.
    /// </summary>
    protected Project oProject;

    /// <summary>Creates the view</summary>
    /// <param name="oParentPointer">Parent window handle</param>
    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<Object> oDialogParams)
    {
        // oDialogParams is not used; the parent handle and the stored project are all the window
        // gets.
        return new RoomNameEditorViewWindow(oParentPointer, oProject);
    }

    /// <summary>Starts the view</summary>
    /// <param name="oProject">Reference to the Project object Project</param>
    public virtual void Start(Project oProject)
    {
        this.oProject = oProject;

        // LevelNames is read by name; when it is empty the editor is never shown and only the
        // information box appears.
        if (Empty(IVarGet(oProject.RoomManager, "LevelNames")))
        {
            InformationBox(Language.GetLang("LANG_NO_LEVELS_DEFINED"), Language.GetLang("LANG_NO_LEVELS_DEFINED_TEXT"), null);
            return;
        }

        // BuildWindow is passed as a method group rather than called here.
        VulcanDialogService.ShowDialog(BuildWindow);
    }
}

/// <summary>
/// Skjema RoomNameEditorViewWindow
/// </summary>
public class RoomNameEditorViewWindow : FixedSplitWindow, IVulcanDialog
{
    protected Project oProject;
    protected RoomNameListEditorWindowName oNameList;
    protected RoomNameListEditorWindowDesc oDescList;
    protected RoomNameOccurrenceListWindow oRoomList;

    public virtual EventHandler<int> DialogClosingEvent { get; set; }

    /// <summary>
    /// RoomNameEditorViewWindow(oOwner, oProject): the room names, the descriptions of the chosen
    /// name and the rooms of the chosen name or description, side by side.
    /// </summary>
    public RoomNameEditorViewWindow(object oOwner, Project oProject)
        : base(oOwner)
    {
        this.oProject = oProject;
        this.Caption = Language.GetLang("LANG_ROOM_NAMES");
        // Three panes in one row, filled as 1 names, 2 descriptions, 3 rooms below.
        this.Layout = new Dimension(3, 1);
        oNameList = new RoomNameListEditorWindowName(this, oProject);
        oDescList = new RoomNameListEditorWindowDesc(this, oProject);
        oRoomList = new RoomNameOccurrenceListWindow(this, oProject);
        this.SetPaneClient(oNameList, 1);
        this.SetPaneClient(oDescList, 2);
        this.SetPaneClient(oRoomList, 3);
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { })]
    public virtual void EditRoomNames(params __Usual[] args)
    {
        __Array aRooms, aNames;
        SelectRoomNameDialog oDialog;
        string cName = "", cDescription = "";
        RoomNameRecordName oName;
        uint i;

        // Only the rooms selected in the occurrence pane are edited; with none selected the method
        // returns before any dialog opens.
        aRooms = oRoomList.GetSelectedRooms();

        uint nRooms = ALen(aRooms);

        if (nRooms == 0)
        {
            return;
        }

        oDialog = new SelectRoomNameDialog(this, oProject, aRooms);
        oDialog.Show(3);

        // Rooms are changed only when the dialog's Result is 1; any other result leaves everything
        // as it was.
        if (oDialog.Result == 1)
        {
            cName = oDialog.SelectedName;
            cDescription = oDialog.SelectedDescription;

            // The loop is 1-based and indexes with i - 1. It stops at the first failed Save, so
            // rooms before it keep the new name, later ones keep the old, and the steps below
            // still run.
            for (i = 1; i <= nRooms; i++)
            {
                var oRoom = (Room)__Usual.ToObject(aRooms[(int) i - 1]);
                oRoom.Name = cName;
                oRoom.Description = cDescription;

                if (oRoom.Save() == false)
                {
                    break;
                }
            }

            // An empty description records nothing. Otherwise a description record is saved under
            // the name when the name has no record yet or the description is not among its
            // possible descriptions, with nRooms as its count.
            if (!Empty(cDescription))
            {
                oName = (RoomNameRecordName)(object)oNameList.GetNameRecord(cName);

                aNames = oProject.RoomPreferencesManager.PossibleDescriptions(cName);

                if (Empty(oName) || AScanExact(aNames, cDescription) == 0)
                {
                    RoomNameRecordDesc oDesc = new RoomNameRecordDesc(oProject, cDescription, "", nRooms);
                    oDesc.Name = cName;
                    oDesc.Save();
                }
            }

            // Oppdater navn-lista
            oNameList.RefreshListView();
            // Looked up after the refresh so a name saved just now is found, then selected so the
            // lists show it.
            oName = (RoomNameRecordName)(object)oNameList.GetNameRecord(cName);

            // Velg riktig navn i navne- og beskrivelseslistene
            oNameList.SelectDbRecord(oName);
        }
    }

    public virtual void Focus()
    {
        SetFocus();
    }

    public virtual unsafe IntPtr GetHandle()
    {
        return (IntPtr)Handle();
    }

    public virtual string GetCaption()
    {
        return Caption;
    }

    /// <summary>
    /// Closing the window ends the dialog service's wait: subscribers get 0 before the base teardown.
    /// </summary>
    public override __Usual Destroy(params __Usual[] args)
    {
        if (DialogClosingEvent != null)
        {
            DialogClosingEvent.Invoke(this, 0);
        }
        return base.Destroy();
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "nResult" })]
    public virtual __Usual EndDialog(params __Usual[] args)
    {
        __Usual nResult = (args?.Length ?? 0) >= 1 ? args[0] : __Usual._NIL;
        return true;
    }

    [XSharp.Internal.ClipperCallingConvention(new string[] { "oWin", "lNext" })]
    public virtual __Usual OnTabKey(params __Usual[] args) 
    {
        __Usual oWin = (args?.Length ?? 0) >= 1 ? args[0] : __Usual._NIL;
        __Usual lNext = (args?.Length ?? 0) >= 2 ? args[1] : __Usual._NIL;

        __Array oWindows = new __Array(new __Usual[] {oNameList, oDescList, oRoomList});
        uint i, nWindows;

        nWindows = ALen(oWindows);

        // Finn motsvarande vindu
        for (i = 1; i <= nWindows; i++) 
        {
            // The three panes form a fixed ring: with lNext true, focus moves from rooms (i = 3)
            // back to names (1); with it false, from names (1) to rooms (3). A window not in the
            // ring changes nothing.
            if (oWin == oWindows[(int)i - 1]) 
            {
                ((Window)__Usual.ToObject(oWindows[(int)(lNext == true ? (i == nWindows ? 1 : i + 1) : (i == 1 ? nWindows : i - 1)) - 1])).SetFocus();
                break;
            }
        }

        return __Usual._NIL;
    }

    public virtual void RoomNameChanged(RoomNameRecordCommon oName, bool lForce)
    {
        // An empty record is ignored unless lForce is set, in which case the room pane is emptied.
        if (Empty(oName) && !lForce)
        {
            return;
        }

        ShowWaitCursor();

        if (Empty(oName)) 
        {
            oRoomList.Items = new __Array();
            ShowNormalCursor();
            return;
        }

        // Only a name record is handed to the description pane; a description record changes the
        // room pane alone, so the descriptions of its name stay listed.
        if (IsInstanceOfUsual(oName, "ROOMNAMERECORDNAME"))
        {
            oDescList.NameRec = (RoomNameRecordName)(object)oName;
        }

        oRoomList.Items = oName.Occurrences;

        ShowNormalCursor();
    }

    public virtual void RefreshDescriptions()
    {
        oDescList.RefreshListView();
    }
}
