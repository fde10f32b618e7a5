/*
 * Shows an ArticleReportSearchViewWindow through VulcanDialogService and hands back the built
 * search condition. Start stores the project before ShowDialog calls BuildWindow, which needs that
 * project. DialogResult is read after the dialog closes.
 */
using System;
using System.Collections.Generic;

using Domain.Services.DynGUI;
using Torvoza.Galtenix.Classes;
using XSharp;

#nullable enable
    public class ArticleReportSearchViewWindowStarter
    {
        private Project oProject;
        private ArticleReportSearchViewWindow oDialog;
        
        public virtual Tuple<string, string>? DialogResult 
        {
            get
            {
                // Any result other than 1 gives null.
                if ((int)oDialog.Result != 1)
                    return null;
                
                var result = oDialog.SearchBuilderResult;
                // Item1 is the WHERE part as SQL text and Item2 is its readable description.
                return new Tuple<string, string>(result.WherePartAsText, result.WhereConditionDescription);
            }
        }
        
        public virtual Desktop.Common.Dialogs.Legacy.IVulcanDialog? BuildWindow(IntPtr oParentPointer, IEnumerable<object> oDialogParams)
        {
            // The parent pointer becomes the window's owner, and the window is kept for
            // DialogResult.
            oDialog = new ArticleReportSearchViewWindow(oParentPointer, oProject);
            return oDialog;
        }
        
        public virtual void Start(Project oProject)
        {
            this.oProject = oProject;
            Desktop.Common.Dialogs.Legacy.VulcanDialogService.ShowDialog(BuildWindow);
        }
    }
