using Desktop.Common.CommonDialogs;
using Domain;

namespace Integration.IFCImport.Systems.DialogService
{
    /// <summary>
    /// Lets the user pick a classification entry for a system or component of the import.
    /// </summary>
    public interface IClassificationSelector
    {
        SelectSingleEntityResultSet<ClassificationEntry> SelectClassification();
    }
}
