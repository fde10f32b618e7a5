/*
 * Lets the import pick a classification entry through whatever dialog function the caller
 * supplies, running that function on each call and returning its result unchanged.
 */
using System;
using Desktop.Common.CommonDialogs;
using Domain;

namespace Integration.IFCImport.Systems.DialogService
{
    public class ClassificationSelector : IClassificationSelector
    {
        private readonly Func<SelectSingleEntityResultSet<ClassificationEntry>> showDialogAction;

        public ClassificationSelector(Func<SelectSingleEntityResultSet<ClassificationEntry>> showDialogAction)
        {
            this.showDialogAction = showDialogAction;
        }

        public SelectSingleEntityResultSet<ClassificationEntry> SelectClassification()
        {
            return showDialogAction();
        }
    }
}
