/*
 * Factory for a filters section that is never editable; its label is the section title, or the
 * translated filters text when the title or its value is null.
 */
using System;
using System.Windows.Controls;
using Languages;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public class FiltersEditorFactory : EditorFactoryBase
{
    public FiltersEditorFactory(FiltersSectionDto filtersSection)
    {
        FiltersSection = filtersSection;
        IsEditable = false;
        Label = (string)(filtersSection.Title?.Value ?? (LanguageStringDto)Language.GetLang("LANG_FILTERS"));
    }

    public FiltersSectionDto FiltersSection { get; set; }

    public override UserControl CreateContentEditorView()
    {
        throw new NotImplementedException();
    }

    public override void ShowContentEditor(ContentSectionDto contentSection)
    {
        throw new NotImplementedException();
    }
}
