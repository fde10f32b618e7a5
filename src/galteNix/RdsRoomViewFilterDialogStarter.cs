/*
 * Before the room view filter window opens, the user may save changed entries in the project's RFP
 * window cache, and then an RfpViewAdminWindow is shown for the stored project.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Desktop.Common.Dialogs.Legacy;
using Desktop.Common.DynGui.Manager;
using Domain.DynGui;
using Frontend.Infrastructure.DI;
using Frontend.WPF.Services;
using Infrastructure.Data;
using Languages;
using Torvoza.Galtenix.Classes;
using Torvoza.Galtenix.Library;
using VO;

public class RdsRoomViewFilterDialogStarter
{
    protected Project oProject;

    public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams) => new RfpViewAdminWindow(oParentPointer, oProject);

    public virtual void Start(Project oProject)
    {
        // This must be set before ShowDialog, because BuildWindow reads the field when the dialog
        // service calls it.
        this.oProject = oProject;
        RdsCacheManager cacheManager = new RdsCacheManager(new MessageBoxService());

        if (cacheManager.HasAnyChildrenChanged(oProject.RFPWindowCache))
        {
            if (MessageBox.Show(
                messageBoxText: cacheManager.ConfirmSavingCacheMessage, 
                caption: Language.GetLang("LANG_DYNAMIC_GUI_HAS_CHANGED"), 
                button: MessageBoxButton.YesNo, 
                icon: MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                cacheManager.Save(oProject.RFPWindowCache, QueryLegacy.GetExecuterUI());
            }
            // This runs for both a Yes and a No answer, but only when a change was found.
            cacheManager.InvalidateCache(Container.Instance.Get<IWindowCacheManager>());
        }
        VulcanDialogService.ShowDialog(BuildWindow);
    }
}
