/*
 * Imports image files from a chosen folder as room pictures by matching each file name to rooms.
 * The constructor sets the size before the base Initialize builds the controls. DoActions collects
 * the image files and loads the room map that fills oAllRooms. It then walks the files with a
 * progress display and adds each image to every matching room, logging each failure. It closes the
 * dialog with result 1 only when there were no errors and at least one image was added. EndDialog
 * raises DialogClosingEvent with the result before the base closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Library_XSharp;
using VO;
using XSharp;
using XSharp.Internal;
using Desktop.Common.Dialogs.Legacy;
using Torvoza.Galtenix.Classes;
using static XSharp.RT.Functions;
using Languages;
using XSharp.RT;

namespace galteNix.Scheduling
{
    public class RoomImageImporterDialog : RoomImporterDialog, IVulcanDialog
    {
        public RoomImageImporterDialog(IntPtr oOwner, Project oProject) : base(oOwner, oProject)
        {
            Size = new __Usual(new Dimension(500, 280));
            Caption = Language.GetLang("LANG_IMPORT_ROOM_IMAGES");
            // After Size: the control widths come from the canvas width.
            Initialize(Language.GetLang("LANG_DELETE_EXISTING_IMAGES"), Language.GetLang("LANG_IMAGE_IMPORT_IMAGE_COMMENT"));
        }

        public virtual EventHandler<int> DialogClosingEvent
        {
            get;
            set;
        }

        public override void DoActions()
        {
            Library_XSharp.Functions.ShowWaitCursor();

            MsgLogger oLogger = new MsgLogger();
            List<Room> aRooms;
            // The separator text from the control is used as a single split string; an empty value
            // means the whole file name must match a room key.
            string[] aSplitChar = new string[] { (string)oGESplitChar.Control.TextValue };
            // Holds the IDs of rooms whose old images were already deleted in this run. When
            // several files map to one room, only the first file deletes and later files add to
            // it.
            HashSet<int> aHandledRooms = new HashSet<int>();
            __Array aFiles = new __Array();

            _GetFiles((string)oGEFolderButton.Value, (bool)oGEIncludeSubDirs.Value, ".JPG;.JPEG;.GIF;.BMP;.TIFF;.TIF;.PNG", aFiles);
            // ALen counts from 1, so the loop runs 1..n and indexes the array with i - 1.
            uint nFilesCount = ALen(aFiles);

            var oProgress = ShowProgress(true, (int)nFilesCount);

            LoadRoomsMaps();

            for (uint i = 1; i <= nFilesCount; i++)
            {
                // When lInProgress turns false the remaining files are skipped; images already
                // imported stay in place.
                if (!lInProgress)
                {
                    break;
                }

                var fileName = ((string)aFiles[(int)i - 1]);
                oProgress.AdvanceAndProgress(fileName);

                string cFileWithoutExt = System.IO.Path.GetFileNameWithoutExtension(fileName);

                // Reset for each file so a previous file's match is not reused.
                aRooms = null;
                if (aSplitChar[0] != "")
                {
                    // Each trimmed, upper-cased part is looked up, and a later match overwrites an
                    // earlier one. For example, "A-101-2" split on "-" gives "A", "101" and "2".
                    // If only "101" is a key, its rooms are used; if "2" is also a key, "2" wins.
                    foreach (string s in cFileWithoutExt.Split(aSplitChar, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (oAllRooms.ContainsKey(s.Trim().ToUpper()))
                        {
                            aRooms = oAllRooms[s.Trim().ToUpper()];
                        }
                    }
                }
                else
                {
                    var cFileUpper = cFileWithoutExt.ToUpper();
                    if (oAllRooms.ContainsKey(cFileUpper))
                    {
                        aRooms = oAllRooms[cFileUpper];
                    }
                }

                // Empty treats both a null and an empty room list as no match.
                if (Empty(aRooms))
                {
                    oLogger.LogErrNoRow(Language.GetLang("LANG_ROOM_NOT_FOUND") + ". File: " + fileName);
                    continue;
                }

                foreach (Room oRoom in aRooms)
                {
                    if (oRoom.IsMarked)
                    {
                        oLogger.LogErrNoRow(oRoom.RoomFunctionNumber + ": " + Language.GetLang("LANG_ROOM_IS_DEACTIVATED") + " (" + fileName + ")");
                        continue;
                    }

                    if (oGEDeleteExisting.Value == true && !aHandledRooms.Contains(oRoom.ID))
                    {
                        if (!oRoom.DeleteImages())
                        {
                            oLogger.LogErrNoRow(Language.GetLang("LANG_ERROR_UNABLE_TO_DELETE_IMAGES_FROM_ROOM") + ": " + oRoom.RoomFunctionNumber);
                            // The room is not recorded as handled, so the next file for this room
                            // tries the delete again; this file is not added to it.
                            continue;
                        }
                        else
                        {
                            aHandledRooms.Add(oRoom.ID);
                        }
                    }

                    DBItemPicture oImage = oRoom.NewImageObjectInFront;
                    oImage.Note = (string)oGEComment.Value;

                    if (!oImage.InsertImage(fileName, oImage._GetItemId(oRoom)))
                    {
                        oLogger.LogErrNoRow(Language.GetLang("LANG_ERROR_LOADING_IMAGE_FILE") + ": " + fileName + ". " + Language.GetLang("LANG_ROOM") + ": " + oRoom.RoomFunctionNumber);
                    }
                    else
                    {
                        // Counts images inserted, not files, so one file matching three rooms adds
                        // 3.
                        oLogger.IncreaseAffectedRows(1);
                    }
                }
            }

            Library_XSharp.Functions.ShowNormalCursor();

            HideProgress();

            oLogger.ShowMessages(this, this.Caption, Library_XSharp.Functions.StringMerge(Language.GetLang("LANG_IMPORT_IMAGES_COUNT"), oLogger.AffectedRows));

            // On any error, or when nothing was added, the dialog stays open after the messages
            // are shown.
            if (oLogger.NoErrors == 0 && oLogger.AffectedRows > 0)
            {
                EndDialog(1);
            }
        }

        public virtual void Focus()
        {
            SetFocus();
        }

        public virtual IntPtr GetHandle()
        {
            return Handle();
        }

        public virtual string GetCaption()
        {
            return Caption;
        }

        [ClipperCallingConvention(new string[] { "nResult" })]
        public override __Usual EndDialog(params __Usual[] args)
        {
            __Usual nResult = (args != null ? args.Length : 0) >= 1 ? args[0] : __Usual._NIL;
            int nResultValue = (int)nResult;

            // Handlers run before the base closes the dialog and receive the same result that is
            // passed on.
            if (this.DialogClosingEvent != null)
            {
                this.DialogClosingEvent(this, nResultValue);
            }

            return base.EndDialog(nResult);
        }
    }
}
