/*
 * Base factory for table sections, also extended by the file and occurrence table factories. It
 * holds the section, the entity type and the dialog services, and labels the table from its
 * headers or from the entity's plural name. It owns a dictionary of per-column editor factories
 * that is handed to every table view model. Tables are editable and allow the filter editor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Domain;
using Frontend.Controls.WPF.AttributePicker;
using Frontend.WPF.Services;
using Reports.Contracts;
using Reports.Contracts.Internal;

namespace Desktop.Reports.Editors.Factories;

public class TableEditorFactory : EditorFactoryBase
{
    public TableEditorFactory(TableSectionDto tableSection, Type entityType,
        IContentSectionAttributeService attributeService, IViewFirstAttributeTreeWidgetFactory treeWidgetFactory,
        ITaskDialogService taskDialogService, IErrorDialogService errorDialogService,
        IMessageBoxService messageBoxService)
    {
        TableSection = tableSection;
        EntityType = entityType;
        AttributeService = attributeService;
        TreeWidgetFactory = treeWidgetFactory;
        TaskDialogService = taskDialogService;
        ErrorDialogService = errorDialogService;
        MessageBoxService = messageBoxService;
        // GenerateLabel reads only TableSection and EntityType, which are assigned above, so it
        // can run before ColumnEditorFactories exists.
        Label = GenerateLabel();
        IsEditable = true;
        // Created empty here and passed to each view model built below; a copy made by CreateCopy
        // starts with its own empty dictionary.
        ColumnEditorFactories = new Dictionary<TableColumnDto, IEditorFactory>();
    }

    public TableSectionDto TableSection { get; }
    public Type EntityType { get; }
    public IContentSectionAttributeService AttributeService { get; }
    public IViewFirstAttributeTreeWidgetFactory TreeWidgetFactory { get; }
    public ITaskDialogService TaskDialogService { get; }
    public IErrorDialogService ErrorDialogService { get; }
    public IMessageBoxService MessageBoxService { get; }
    public int DefaultHeight => 600;
    public int DefaultWidth => 1200;
    public sealed override bool CanShowFilterEditor => true;
    public Dictionary<TableColumnDto, IEditorFactory> ColumnEditorFactories { get; }

    /// <summary>
    /// Always constructs a plain TableEditorFactory over the copied section's TableSection, with
    /// the same services and the filter delegate.
    /// </summary>
    public override IEditorFactory CreateCopy(ContentSectionDto contentSectionCopy)
    {
        var result = new TableEditorFactory(contentSectionCopy.TableSection, EntityType, AttributeService,
            TreeWidgetFactory, TaskDialogService, ErrorDialogService, MessageBoxService);
        CopyValues(result);
        return result;
    }

    public sealed override UserControl CreateContentEditorView()
    {
        var view = new TableSectionEditorView();
        var vm = new TableSectionEditorViewModel(TableSection, EntityType, AttributeService, TreeWidgetFactory,
            ErrorDialogService, ColumnEditorFactories);
        view.DataContext = vm;
        return view;
    }

    public sealed override void ShowContentEditor(ContentSectionDto contentSection)
    {
        var view = new TableSectionEditorView();
        var viewModel = new TableSectionEditorViewModel(TableSection, EntityType, AttributeService, TreeWidgetFactory,
            ErrorDialogService, ColumnEditorFactories);
        ShowContentEditor(contentSection, view, viewModel, DefaultWidth, DefaultHeight);
    }
    
    /// <summary>
    /// Priority: the section header value, then the table header, then the translated plural name
    /// of EntityType. An empty string is returned when that name is null.
    /// </summary>
    private string GenerateLabel()
    {
        if (TableSection.SectionHeader?.Value != null)
        {
            return ReportUtils.TranslateOrGetValue(TableSection.SectionHeader.Value);
        }

        if (TableSection.TableHeader != null)
        {
            return ReportUtils.TranslateOrGetValue((LanguageStringDto)TableSection.TableHeader);
        }

        return (NameToTypeMapping.GetTranslatedPluralNameForType(EntityType) ?? string.Empty);
    }
}
