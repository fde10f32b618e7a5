/*
 * Contract the report editor uses to label a section and decide whether it can be edited. It also
 * opens the section's content, filter and date editors and copies the factory for a copied content
 * section.
 */
using System;
using System.Windows.Controls;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public interface IEditorFactory
{
    string Label { get; }
    bool IsEditable { get; }
    bool CanShowContentEditor { get; }
    bool CanShowFilterEditor { get; }
    Func<ContentSectionDataFilterViewModel> CreateDataFilterVm { get; set; }

    UserControl CreateContentEditorView();

    IEditorFactory CreateCopy(ContentSectionDto contentSectionCopy);

    void ShowContentEditor(ContentSectionDto contentSection);

    void ShowFilterEditor(ContentSectionDto contentSection, Type mainResourceType, Type resourceType);

    void ShowInlineFilesFilterEditor(ContentSectionDto contentSection, Type resourceType);

    void ShowDatePicker();
}
