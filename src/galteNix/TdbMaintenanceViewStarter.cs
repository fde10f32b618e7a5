using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;
using Torvoza.Galtenix.Classes;

/// <summary>
/// Opens the maintenance routines of the Midafen window (TdbViewWindow.OpenTdbMaintenanceWindow)
/// through VulcanDialogService, showing the routines used in the project.
/// </summary>
public class TdbMaintenanceViewStarter
{
    private Project oProject;

    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
    {
        var oWindow = new TdbMaintenanceView(oParentPointer, oProject, false);
        oWindow.ShowAllInProject();
        return oWindow;
    }

    /// <summary>The project is stored before ShowDialog, because BuildWindow reads it when the service calls back.</summary>
    public virtual void Start(Project oProject)
    {
        this.oProject = oProject;
        VulcanDialogService.ShowDialog(BuildWindow);
    }
}
