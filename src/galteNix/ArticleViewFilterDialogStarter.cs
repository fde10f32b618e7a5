/*
 * Stores the given project in a field, then has VulcanDialogService show an
 * ArticleViewAdminWindow, which BuildWindow creates from that stored project.
 */
using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;
using Torvoza.Galtenix.Classes;

public class ArticleViewFilterDialogStarter
{
    protected Project oProject;

    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams) => new ArticleViewAdminWindow(oParentPointer, oProject);

    public virtual void Start(Project oProject)
    {
        this.oProject = oProject;
        VulcanDialogService.ShowDialog(BuildWindow);
    }
}
