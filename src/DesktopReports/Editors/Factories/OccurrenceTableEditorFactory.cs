/*
 * Occurrence table editor that adds a date picker, which writes a changes-from variable into the
 * report root. ShowDatePicker opens a dialog seeded from the stored variable or the current time.
 * It converts the chosen date to UTC in the invariant universal sortable pattern and stores it in
 * root.Variables, creating that dictionary when it is absent. CreateCopy rebuilds the factory for
 * a copied table section with the same services, root and flags, then copies the filter delegate.
 */
using System;
using Desktop.Reports.Dialogs.DatePicker;
using Frontend.Controls.WPF.AttributePicker;
using Frontend.WPF.Dialogs;
using Frontend.WPF.Services;
using Infrastructure;
using Languages;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public class OccurrenceTableEditorFactory : TableEditorFactory
{
    private readonly ReportRootDto root;
    
    public OccurrenceTableEditorFactory(TableSectionDto tableSection, Type entityType,
        IContentSectionAttributeService attributeService,
        IViewFirstAttributeTreeWidgetFactory treeWidgetFactory, IMessageBoxService messageBoxService,
        ITaskDialogService taskDialogService, IErrorDialogService errorDialogService, IItemCache itemCache,
        ReportRootDto root, bool canSplitByItemList, bool showOccurrenceChanges) : base(tableSection, entityType,
        attributeService,
        treeWidgetFactory, taskDialogService, errorDialogService, messageBoxService)
    {
        this.root = root;
        ItemCache = itemCache;
        CanSplitByItemList = canSplitByItemList;
        ShowOccurrenceChanges = showOccurrenceChanges;
        // The changes label replaces the one set by the base constructor; without the flag, the
        // table label from TableEditorFactory stays.
        if (ShowOccurrenceChanges)
        {
            Label = Language.GetLang("LANG_OCCURRENCES_WITH_CHANGES");
        }
    }

    public IItemCache ItemCache { get; }

    public bool CanSplitByItemList { get; set; }
    public bool ShowOccurrenceChanges { get; }

    public override IEditorFactory CreateCopy(ContentSectionDto contentSectionCopy)
    {
        var result = new OccurrenceTableEditorFactory(contentSectionCopy.TableSection, EntityType,
            AttributeService, TreeWidgetFactory, MessageBoxService, TaskDialogService, ErrorDialogService, ItemCache,
            root, CanSplitByItemList, ShowOccurrenceChanges);
        CopyValues(result);
        return result;
    }

    public override void ShowDatePicker()
    {
        var view = new DatePickerView();
        var viewModel = new DatePickerViewModel(GetInitialDateTime());

        var title = Language.GetLang("LANG_SELECT_DATE");
        if (new DialogHelper().ShowModal(view, viewModel, title, 300, 200))
        {
            var formatInfo =  System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat;
            // The universal sortable pattern gives text of the form yyyy-MM-dd HH:mm:ss followed
            // by Z, and the date is converted to UTC first.
            var selectedDate = viewModel.SelectedDate.ToUniversalTime().ToString(formatInfo.UniversalSortableDateTimePattern);
            SetChangesFromDate(selectedDate);
        }
    }

    /// <summary>
    /// Falls back to the current local time when there are no variables, no changes-from entry, or
    /// a value that DateTime.TryParse rejects. The stored text is parsed with the current culture.
    /// </summary>
    private DateTime? GetInitialDateTime()
    {
        if (root.Variables == null)
        {
            return DateTime.Now;
        }

        if(root.Variables.TryGetValue("changes-from", out var o))
        {
            if (DateTime.TryParse(o.ToString(), out var date))
            {
                return date;
            }
        }
        
        return DateTime.Now;
    }

    /// <summary>
    /// Overwrites any earlier changes-from value.
    /// </summary>
    private void SetChangesFromDate(string selectedDate)
    {
        if (root.Variables == null)
        {
            root.Variables = new AdditionalProperties();
        }

        root.Variables["changes-from"] = selectedDate;
    }
}
