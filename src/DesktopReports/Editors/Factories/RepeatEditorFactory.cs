/*
 * Factory for a repeating section that is labelled with the repeating section text and marked
 * editable. CanShowContentEditor is false and CanShowFilterEditor is true, so callers that check
 * these flags reach it through the base filter and order dialog. Its content editor methods build
 * a PageRepeatSectionView with a parameterless view model.
 */
using System.Windows.Controls;
using Languages;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public class RepeatEditorFactory : EditorFactoryBase
{
    public RepeatEditorFactory(RepeatSectionDto repeatSection)
    {
        RepeatSection = repeatSection;
        Label = Language.GetLang("LANG_REPEATING_SECTION");
        IsEditable = true;
    }

    public RepeatSectionDto RepeatSection { get; }
    public sealed override bool CanShowContentEditor => false;
    public sealed override bool CanShowFilterEditor => true;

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
