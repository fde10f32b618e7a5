/*
 * Builds the editor for a dynamic GUI section and keeps the current filter string in DynGuiFilter.
 * The constructor fixes the label from the main entity type and marks the section editable. Each
 * editor gets a new DynGuiSectionEditorViewModel seeded with DynGuiFilter. After the 600 by 180
 * modal dialog closes, the base class calls ReplaceContent, which copies the content section's
 * filter back into DynGuiFilter, so the next editor opens with it.
 */
using System;
using System.Windows.Controls;
using Desktop.Reports.ViewModels;
using Domain;
using Domain.DynGui;
using Domain.Services.ViewFilters;
using Frontend.WPF.Dialogs;
using Languages;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public class DynGuiEditorFactory : EditorFactoryBase
{
    public DynGuiEditorFactory(DynGuiSectionDto dynGuiSection, Type mainEntityType, Type entityType,
        string dynGuiFilter, ReportRootDto root, IDynGuiModelProvider modelProvider,
        IViewFilterProvider viewFilterProvider)
    {
        DynGuiSection = dynGuiSection;
        EntityType = entityType;
        DynGuiFilter = dynGuiFilter;
        Root = root;
        ModelProvider = modelProvider;
        ViewFilterProvider = viewFilterProvider;
        // mainEntityType is used only for the label and is not stored; the view model receives
        // entityType instead.
        Label = GenerateLabel(mainEntityType);
        IsEditable = true;
    }

    public DynGuiSectionDto DynGuiSection { get; }
    public Type EntityType { get; }
    public string DynGuiFilter { get; private set; }
    public ReportRootDto Root { get; }
    public IDynGuiModelProvider ModelProvider { get; }
    public IViewFilterProvider ViewFilterProvider { get; }
    public int DefaultHeight => 180;
    public int DefaultWidth => 600;

    public sealed override UserControl CreateContentEditorView()
    {
        var view = new DynGuiSectionEditorView();
        var vm = new DynGuiSectionEditorViewModel(DynGuiSection, EntityType, DynGuiFilter, ModelProvider,
            ViewFilterProvider);
        view.DataContext = vm;
        return view;
    }

    public sealed override void ShowContentEditor(ContentSectionDto contentSection)
    {
        var view = new DynGuiSectionEditorView();
        var viewModel = new DynGuiSectionEditorViewModel(DynGuiSection, EntityType, DynGuiFilter, ModelProvider,
            ViewFilterProvider);
        ShowContentEditor(contentSection, view, viewModel, DefaultWidth, DefaultHeight);
    }

    /// <summary>
    /// Runs after every ShowContentEditor dialog, whether it was confirmed or cancelled. A missing
    /// filter sets DynGuiFilter to null, and Data must be non-null or this throws.
    /// </summary>
    protected sealed override void ReplaceContent(ContentSectionDto contentSection)
    {
        DynGuiFilter = contentSection.Data.Filter?.Value;
    }

    /// <summary>
    /// Article gives the item data label, Room and RoomTemplate share the same label, and any other
    /// type, including null, gets the generic dynamic GUI label.
    /// </summary>
    private static string GenerateLabel(Type mainEntityType)
    {
        if (mainEntityType == typeof(Article))
        {
            return Language.GetLang("LANG_ITEM_DATA");
        }

        if (mainEntityType == typeof(Room))
        {
            return Language.GetLang("LANG_RFP");
        }

        if (mainEntityType == typeof(RoomTemplate))
        {
            return Language.GetLang("LANG_RFP");
        }

        return Language.GetLang("LANG_DYNAMIC_GUI");
    }
}
