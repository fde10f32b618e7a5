/*
 * Keeps the given project in a field, then has VulcanDialogService show a
 * RoomTemplateExcelUpdaterDialog, which BuildWindow creates with the parent handle and that
 * project.
 */
using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;
using Torvoza.Galtenix.Classes;

public class RoomTemplateExcelImporterDialogStarter
{
    protected Project oProject;

    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams) => new RoomTemplateExcelUpdaterDialog(oParentPointer, oProject);

    public virtual void Start(Project oProject)
    {
        this.oProject = oProject;
        VulcanDialogService.ShowDialog(BuildWindow);
    }
}
