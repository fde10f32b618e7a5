/*
 * Shared base for the report section editor factories. Subclasses set Label and IsEditable and
 * supply the content editor view. The protected ShowContentEditor overloads open a given view and
 * view model as a modal dialog, and write the view model's state into the content section only
 * when the dialog is confirmed. They then always call the ReplaceContent hook, so a subclass can
 * refresh its own cached values from the section. ShowFilterEditor opens the shared filter and
 * order dialog built from the CreateDataFilterVm delegate, which CopyValues carries over to
 * copies.
 */
using System;
using System.Windows.Controls;
using Frontend.Infrastructure.ODataFilters;
using Frontend.WPF.Dialogs;
using Frontend.WPF.ViewModels;
using Languages;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public abstract class EditorFactoryBase : IEditorFactory
{
    public string Label { get; protected set; }
    public bool IsEditable { get; protected set; }
    public virtual bool CanShowContentEditor => true;
    public virtual bool CanShowFilterEditor => false;
    /// <summary>
    /// Assigned from outside; while it is null, the filter editors return without showing anything.
    /// </summary>
    public Func<ContentSectionDataFilterViewModel> CreateDataFilterVm { get; set; }

    public abstract UserControl CreateContentEditorView();

    public virtual IEditorFactory CreateCopy(ContentSectionDto contentSectionCopy)
    {
        throw new NotImplementedException();
    }

    public abstract void ShowContentEditor(ContentSectionDto contentSection);

    /// <summary>
    /// On a confirmed dialog, Filter is written only when a filter was built and is valid, so an
    /// invalid one leaves the old Filter in place. OrderBy is replaced on every confirmed dialog.
    /// </summary>
    public void ShowFilterEditor(ContentSectionDto contentSection, Type mainResourceType, Type resourceType)
    {
        if (CreateDataFilterVm == null)
        {
            return;
        }

        var filterView = new ContentSectionDataFilterView();
        var filterVm = CreateDataFilterVm();

        filterVm.Load(mainResourceType, resourceType, contentSection.Data,
            contentSection.EditorOptions?.DefaultFilterProperties);

        var title = Language.GetLang("LANG_FILTER_AND_ORDER");

        if (new DialogHelper().ShowModal(filterView, filterVm, title, 1000, 500))
        {
            var filter = filterVm.CreateODataFilter(resourceType);
            if (filter != null && filter.IsValid)
            {
                contentSection.Data.Filter = new ODataFilterStringDto(filter.ToString());
            }

            contentSection.Data.OrderBy = filterVm.GenerateOrderBy();
        }
    }

    public virtual void ShowInlineFilesFilterEditor(ContentSectionDto contentSection, Type resourceType)
    {
    }

    public virtual void ShowDatePicker()
    {
    }

    /// <summary>
    /// Subclasses call this from CreateCopy so that the copy uses the same filter view model
    /// delegate.
    /// </summary>
    protected void CopyValues(EditorFactoryBase copy)
    {
        copy.CreateDataFilterVm = CreateDataFilterVm;
    }

    protected virtual void ReplaceContent(ContentSectionDto contentSection)
    {
    }

    /// <summary>
    /// Passes 0 for width and height, which leaves the sizing to DialogHelper.
    /// </summary>
    protected void ShowContentEditor(ContentSectionDto contentSection, UserControl editorView,
        ContentViewModel editorVm)
    {
        ShowContentEditor(contentSection, editorView, editorVm, 0, 0);
    }

    /// <summary>
    /// ReplaceContent is called even after a cancelled dialog, so overrides must cope with a
    /// section that was not updated.
    /// </summary>
    protected void ShowContentEditor(ContentSectionDto contentSection, UserControl editorView,
        ContentViewModel editorVm, int width, int height)
    {
        if (new DialogHelper().ShowModal(editorView, editorVm, editorVm.EditorTitle, width, height))
        {
            editorVm.UpdateContent(contentSection);
        }

        ReplaceContent(contentSection);
    }
}
