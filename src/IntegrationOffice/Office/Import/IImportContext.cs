/*
 * State shared during an import: events for changes to attribute rows and to the import option,
 * and flags telling whether rows are imported, updated or both.
 */
using Frontend.Infrastructure.Notification;
using System;

namespace Integration.Office.Import
{
    public interface IImportContext
    {
        WeakEvent ImportAttributesRowChanged { get; }
        WeakEvent ImportOptionSelectionChanged { get; set; }

        bool IsImportOnly { get; }
        bool IsImportAndUpdate { get; }
        bool IsUpdateOnly { get; }
        bool IsImporting { get; }
        bool IsUpdating { get; }
    }

    /// <summary>
    /// Raised when the dialog must change its size.
    /// </summary>
    public interface INotifyWhenDialogNeedsResizing
    {
        event EventHandler RequestResizeDialog;
    }

    public interface IShowTextFileService
    {
        void ShowText(string text);
    }
}
