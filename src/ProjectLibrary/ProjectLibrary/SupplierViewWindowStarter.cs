using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Desktop.Common.Dialogs.Legacy;
using XSharp;
using Torvoza.Galtenix.Classes; // Recommended to use to get access to Project and other pure C# classes


/// <summary>
/// Opens the supplier view as a dialog through VulcanDialogService. The SupplierViewWindow property
/// returns oWindow, which BuildWindow assigns.
/// </summary>
public class SupplierViewWindowStarter
{
    private SupplierViewWindow oWindow;

    private Project oProject;

    public virtual SupplierViewWindow SupplierViewWindow
    {
        get
        {
            return oWindow;
        }
    }

    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
    {
        return oWindow = new SupplierViewWindow(oParentPointer, oProject);
    }

    /// <summary>
    /// The project must be stored before ShowDialog, because BuildWindow reads it when the service
    /// calls back.
    /// </summary>
    public virtual void Start(Project oProject)
    {
        this.oProject = oProject;

        VulcanDialogService.ShowDialog(BuildWindow);
    }
}
