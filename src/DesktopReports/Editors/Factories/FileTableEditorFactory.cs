/*
 * Extends the table editor with a page repeat section whose optional FileInlinedSection turns
 * inline files on or off. InlineFiles reports that state, and SetInlineFiles creates or clears the
 * inlined section. ShowInlineFilesFilterEditor opens the filter and order dialog against the
 * inlined section's own data rather than the content section's. It creates that section and its
 * data first when they are missing.
 */
using System;
using Frontend.Controls.WPF.AttributePicker;
using Frontend.WPF.Dialogs;
using Frontend.WPF.Services;
using Languages;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public class FileTableEditorFactory : TableEditorFactory
{
    public FileTableEditorFactory(TableSectionDto tableSection, Type entityType,
        PageRepeatSectionDto pageRepeatSection, IContentSectionAttributeService attributeService,
        IViewFirstAttributeTreeWidgetFactory treeWidgetFactory, ITaskDialogService taskDialogService,
        IErrorDialogService errorDialogService, IMessageBoxService messageBoxService) : base(tableSection, entityType,
        attributeService, treeWidgetFactory, taskDialogService, errorDialogService, messageBoxService)
    {
        PageRepeatSection = pageRepeatSection;
    }

    public PageRepeatSectionDto PageRepeatSection { get; }

    public bool InlineFiles => PageRepeatSection?.FileInlinedSection != null;

    /// <summary>
    /// Turning inline files on keeps an existing inlined section and its filter, while turning them
    /// off drops it. Unlike InlineFiles, this needs a non-null PageRepeatSection.
    /// </summary>
    public void SetInlineFiles(bool inline)
    {
        if (inline && PageRepeatSection.FileInlinedSection == null)
        {
            PageRepeatSection.FileInlinedSection = new FileInlinedSectionDto();
        }
        else if (!inline)
        {
            PageRepeatSection.FileInlinedSection = null;
        }
    }

    /// <summary>
    /// Returns without showing anything when there is no filter delegate or no page repeat section.
    /// The inlined section is created before the dialog opens, so InlineFiles is true afterwards
    /// even if the dialog is cancelled.
    /// </summary>
    public override void ShowInlineFilesFilterEditor(ContentSectionDto contentSection, Type resourceType)
    {
        if (CreateDataFilterVm == null)
        {
            return;
        }

        if (PageRepeatSection == null)
        {
            return;
        }

        var inlinedSection = PageRepeatSection.FileInlinedSection;
        if (inlinedSection == null)
        {
            inlinedSection = new FileInlinedSectionDto { Data = new EntityDataDto() };
            PageRepeatSection.FileInlinedSection = inlinedSection;
        }

        if (inlinedSection.Data == null)
        {
            inlinedSection.Data = new EntityDataDto();
        }

        var filterView = new ContentSectionDataFilterView();
        var filterVm = CreateDataFilterVm();

        // resourceType is passed as both the main and the resource type, unlike in the base
        // ShowFilterEditor. The default filter properties still come from the content section's
        // editor options.
        filterVm.Load(resourceType, resourceType, inlinedSection.Data,
            contentSection.EditorOptions?.DefaultFilterProperties);

        var title = Language.GetLang("LANG_FILTER_AND_ORDER");

        if (new DialogHelper().ShowModal(filterView, filterVm, title, 1000, 500))
        {
            var filter = filterVm.CreateODataFilter(resourceType);
            if (filter != null && filter.IsValid)
            {
                // The filter and the sort order both go to the inlined section's data.
                inlinedSection.Data.Filter = new ODataFilterStringDto(filter.ToString());
            }

            inlinedSection.Data.OrderBy = filterVm.GenerateOrderBy();
        }
    }
}
