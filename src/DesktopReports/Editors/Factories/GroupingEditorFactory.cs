/*
 * Factory for a grouping section, always labelled with the grouping text and marked not editable.
 * Both editor methods build a new GroupingSectionView with a parameterless
 * GroupingSectionViewModel. ShowContentEditor opens it through the base dialog without a size.
 */
using System.Windows.Controls;
using Languages;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public class GroupingEditorFactory : EditorFactoryBase
{
    public GroupingEditorFactory(GroupingSectionDto groupingSection)
    {
        GroupingSection = groupingSection;
        Label = Language.GetLang("LANG_GROUPING");
        IsEditable = false;
    }

    public GroupingSectionDto GroupingSection { get; }

    public sealed override UserControl CreateContentEditorView()
    {
        var view = new GroupingSectionView();
        var viewModel = new GroupingSectionViewModel();
        view.DataContext = viewModel;
        return view;
    }

    public sealed override void ShowContentEditor(ContentSectionDto contentSection)
    {
        var view = new GroupingSectionView();
        var viewModel = new GroupingSectionViewModel();
        ShowContentEditor(contentSection, view, viewModel);
    }
}
