/*
 * Starts the standard room equipment Excel import dialog for a project, and refuses with a message
 * when the project's room manager has no level names. Start stores the project, which BuildWindow
 * reads later when the dialog service calls it.
 */
using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;
using Library_XSharp;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Desktop.Dialog;
using XSharp.RT;
using static XSharp.RT.Functions;

namespace galteNix.Scheduling
{
    public class StandardRoomEquipmentExcelImportDialogStarter
    {
        protected Project oProject;

        public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
        {
            // Relies on Start having set oProject first.
            return new StandardRoomEquipmentExcelImportDialog(oParentPointer, oProject);
        }

        public virtual void Start(Project oProject)
        {
            this.oProject = oProject;

            // LevelNames is read late-bound by name.
            if (Empty(IVarGet(oProject.RoomManager, "LevelNames")))
            {
                Library_XSharp.Functions.InformationBox(Language.GetLang("LANG_NO_LEVELS_DEFINED"), Language.GetLang("LANG_NO_LEVELS_DEFINED_TEXT"), null);
                return;
            }

            VulcanDialogService.ShowDialog(BuildWindow);
        }
    }
}
