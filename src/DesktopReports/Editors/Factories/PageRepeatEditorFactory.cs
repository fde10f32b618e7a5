/*
 * Factory for the repeating header section, labelled with the repeating header text and marked not
 * editable. Each editor method builds a new PageRepeatSectionView with a parameterless view model.
 * ShowContentEditor opens it through the base dialog without a size.
 */
using System.Windows.Controls;
using Languages;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public class PageRepeatEditorFactory : EditorFactoryBase
{
    public PageRepeatEditorFactory(PageRepeatSectionDto pageRepeatSection)
    {
        PageRepeatSection = pageRepeatSection;
        Label = Language.GetLang("LANG_REPEATING_HEADER");
        IsEditable = false;
    }

    public PageRepeatSectionDto PageRepeatSection { get; }

    public sealed override UserControl CreateContentEditorView()
    {
        var view = new PageRepeatSectionView();
        var viewModel = new PageRepeatSectionViewModel();
        view.DataContext = viewModel;
        return view;
    }

    public sealed override void ShowContentEditor(ContentSectionDto contentSection)
    {
        var view = new PageRepeatSectionView();
        var viewModel = new PageRepeatSectionViewModel();
        ShowContentEditor(contentSection, view, viewModel);
    }
}
