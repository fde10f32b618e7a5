/*
 * Opens the system and component importer for a project by handing a window factory to
 * VulcanDialogService.ShowDialog; the factory ignores its arguments and builds the dialog from the
 * project that Start stored.
 */
using System;
using System.Collections.Generic;
using Desktop.Common.Dialogs.Legacy;
using VO;
using Torvoza.Galtenix.Classes;

namespace galteNix
{
    public class StartSystemAndComponentImporterDialog
    {
        private Project oProject;

        public virtual IVulcanDialog BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
        {
            return new SystemAndComponentImporterDialog(oParentPointer, this.oProject);
        }

        public virtual void Start(Project oProject)
        {
            // Must be set before ShowDialog, because BuildWindow reads this field.
            this.oProject = oProject;
            VulcanDialogService.ShowDialog(new Func<IntPtr, IEnumerable<object>, IVulcanDialog>(this.BuildWindow));
        }
    }
}
