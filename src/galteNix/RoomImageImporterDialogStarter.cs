/*
 * Opens the room image import dialog through VulcanDialogService, but only if the project's room
 * manager has level names. If it has none, an information box is shown and nothing opens. Start
 * stores the project that BuildWindow later passes to the dialog, so it must run before the
 * service calls BuildWindow.
 */
using System;
using System.Collections.Generic;
using static XSharp.RT.Functions;
using static Languages.Language;
using G = Library_XSharp.Functions;
using Desktop.Common.Dialogs.Legacy;
using Torvoza.Galtenix.Classes;
using XSharp;

public class RoomImageImporterDialogStarter
{
    protected Project oProject;

    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
    {
        return new galteNix.Scheduling.RoomImageImporterDialog(oParentPointer, oProject);
    }

    public virtual void Start(Project oProject)
    {
        this.oProject = oProject;

        // check that project has levels defined
        if (Empty(IVarGet(oProject.RoomManager, "LevelNames")))
        {
            G.InformationBox(GetLang("LANG_NO_LEVELS_DEFINED"), GetLang("LANG_NO_LEVELS_DEFINED_TEXT"), null);
            return;
        }
        VulcanDialogService.ShowDialog(BuildWindow);
    }
}
