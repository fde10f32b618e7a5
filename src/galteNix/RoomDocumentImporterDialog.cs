/*
 * Imports documents from a chosen folder and attaches each one to the rooms whose identifier
 * appears in the file name. The constructor builds the shared form through Initialize. DoActions
 * gathers the files and builds the room map, then takes each file in turn: it finds the matching
 * rooms, clears each room's old files once if asked, replaces a file with the same name or uploads
 * a new one, and applies the comment. Outcomes are collected in a MsgLogger, which is shown at the
 * end. EndDialog passes the result to DialogClosingEvent before the base class closes the window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using G = Library_XSharp.Functions;
using VO;
using XSharp;
using Desktop.Common.Dialogs.Legacy;
using static Languages.Language;

public class RoomDocumentImporterDialog : RoomImporterDialog, IVulcanDialog
{
    private EventHandler<int> eDialogClosingEvent;

    public virtual EventHandler<int> DialogClosingEvent
    {
        get { return eDialogClosingEvent; }
        set { eDialogClosingEvent = value; }
    }

    public virtual void Focus()
    {
        SetFocus();
    }

    public virtual IntPtr GetHandle()
    {
        return (IntPtr)Handle();
    }

    public virtual string GetCaption()
    {
        return Caption;
    }

    /// <summary>
    /// Takes the first argument, or NIL when there is none, converts it to int for listeners, and
    /// passes the untouched value to the base class.
    /// </summary>
    public override __Usual EndDialog(params __Usual[] nResult)
    {
        __Usual uResult = (nResult != null && nResult.Length >= 1) ? nResult[0] : __Usual._NIL;
        int nValue = (int)uResult;
        if (eDialogClosingEvent != null)
        {
            eDialogClosingEvent.Invoke(this, nValue);
        }
        return base.EndDialog(uResult);
    }

    /// <param name="oOwner">Desktop form to be root for dialog</param>
    public RoomDocumentImporterDialog(IntPtr oOwner, Project oProject) : base(oOwner, oProject)
    {
        // Size is set before Initialize, which sizes the folder button and comment field from
        // CanvasArea.
        Size = new __Usual(new Dimension(500, 280));
        this.oProject = oProject;
        Caption = GetLang("LANG_IMPORT_ROOM_DOCUMENTS");

        // The first label goes to the delete-existing checkbox and the second to the comment
        // field.
        Initialize(GetLang("LANG_DELETE_EXISTING_DOCUMENTS"), GetLang("LANG_DESCRIPTION"));
    }

    public override void DoActions()
    {
        string cFilePath = "";
        string cID = "";
        List<Room> aOldRoomsDeleted = new List<Room>();
        __Array aFiles;
        string cComment;
        bool lDelete;
        string[] aSplitted;
        string cSplit;

        ProgressBarDialog oProgressDialog;

        G.ShowWaitCursor();
        MsgLogger oMsgLogger = new MsgLogger();

        aFiles = new __Array(new __Usual[0]);
        // Passing an empty extension list makes every file in the folder a candidate.
        _GetFiles((string)oGEFolderButton.Value, (bool)oGEIncludeSubDirs.Value, "", aFiles); // no file extentions filter
        cSplit = (string)oGESplitChar.Control.TextValue;
        // Wrapped in an array because the String.Split overload that takes a whole string as
        // separator needs a string[].
        aSplitted = new string[] { cSplit };
        cComment = (string)oGEComment.Control.TextValue;
        lDelete = (bool)oGEDeleteExisting.Value;
        uint nFileCount = ALen(aFiles);

        oProgressDialog = ShowProgress(true, (int)nFileCount);

        // Built here rather than in the constructor so the keys follow the identification option
        // selected at the moment of import.
        LoadRoomsMaps();

        for (int i = 1; i <= nFileCount; i++)
        {
            // Stops once lInProgress is cleared, which leaves the remaining files unprocessed.
            if (!lInProgress)
            {
                break;
            }

            cFilePath = (string)aFiles[i - 1];
            oProgressDialog.AdvanceAndProgress(cFilePath);
            List<Room> aaFoundRooms = null;
            // Uppercased to match the uppercased keys in oAllRooms.
            cID = Path.GetFileNameWithoutExtension(cFilePath).ToUpper();
            if (aSplitted[0] != "")
            {
                // With separator "-", the file "a-101-plan.pdf" gives the parts "A", "101" and
                // "PLAN". Each part that is a key overwrites aaFoundRooms, so the last matching
                // part wins.
                string[] aParts = cID.Split(aSplitted, StringSplitOptions.RemoveEmptyEntries);
                foreach (string cPart in aParts)
                {
                    if (oAllRooms.ContainsKey(cPart))
                    {
                        aaFoundRooms = oAllRooms[cPart];
                    }
                }
            }
            else if (oAllRooms.ContainsKey(cID))
            {
                aaFoundRooms = oAllRooms[cID];
            }

            // A file with no matching room is logged and skipped. This also happens to every file
            // when the room query failed and the map is empty.
            if (aaFoundRooms == null)
            {
                oMsgLogger.LogErrNoRow(cID + ": " + GetLang("LANG_ROOM_NOT_FOUND") + ": " + cFilePath);
                continue;
            }

            // One key can map to several rooms, and the file is attached to each of them.
            foreach (Room oRoom in aaFoundRooms)
            {
                __Array aFilesArr = oRoom.GetFiles();
                FileRecord fr;

                // The list makes sure a room's old files are deleted only for the first file that
                // matches it in this run. Without it, later files for the same room would be
                // removed again.
                if (lDelete && !aOldRoomsDeleted.Contains(oRoom))
                {
                    aOldRoomsDeleted.Add(oRoom);
                    for (int k = 1; k <= ALen(aFilesArr); k++)
                    {
                        fr = (FileRecord)__Usual.ToObject(aFilesArr[k - 1]);
                        fr.Delete();
                        oMsgLogger.LogInfo(oRoom.RoomFunctionNumber + ": " + GetLang("LANG_DELETEDFILE") + " " + fr.Name);
                    }
                    // Emptying the list after deletion makes the name search below find nothing,
                    // so the file is uploaded as new.
                    aFilesArr = new __Array(new __Usual[0]);
                }
                int nUpdatePos = 0;
                // nUpdatePos is 1-based, and 0 means no existing file has the same name.
                for (int n = 1; n <= ALen(aFilesArr); n++)
                {
                    if (G.StrEquals((string)IVarGet(__Usual.ToObject(aFilesArr[n - 1]), "Name"), Path.GetFileName(cFilePath)))
                    {
                        nUpdatePos = n;
                        break;
                    }
                }
                if (nUpdatePos > 0)
                {
                    fr = (FileRecord)__Usual.ToObject(aFilesArr[nUpdatePos - 1]);
                    if (!fr.ReplaceFile(cFilePath, false))
                    {
                        oMsgLogger.LogErrNoRow("Error occurred, file not uploaded: " + cFilePath);
                        // Skipping here means the failed room is neither counted nor given the
                        // comment.
                        continue;
                    }
                    oMsgLogger.LogInfo(oRoom.RoomFunctionNumber + ": " + GetLang("LANG_REPLACEDFILE") + " " + cFilePath);
                }
                else
                {
                    fr = oRoom.NewFile();
                    if (!fr.UploadFile(cFilePath, false))
                    {
                        oMsgLogger.LogErrNoRow("Error occurred, file not uploaded: " + cFilePath);
                        continue;
                    }
                    oMsgLogger.LogInfo(oRoom.RoomFunctionNumber + ": " + GetLang("LANG_UPLOADEDFILE") + " " + cFilePath);
                }
                // The count is per room, so one file attached to two rooms adds 2.
                oMsgLogger.IncreaseAffectedRows(1);

                // The description is saved only when a comment was entered, and existing
                // descriptions are otherwise left as they are.
                if (!Empty(cComment))
                {
                    fr.Description = cComment;
                    fr.Save();
                }
            }
        }
        G.ShowNormalCursor();
        HideProgress();
        oMsgLogger.ShowMessages(this, Caption, G.StringMerge(GetLang("LANG_IMPORT_DOCUMENTS_COUNT"), oMsgLogger.AffectedRows));
        // Result 1 is what DialogClosingEvent listeners receive.
        EndDialog(1);
    }
}
