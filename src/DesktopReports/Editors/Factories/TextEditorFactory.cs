/*
 * Factory for a text section with a fixed translated text label, marked editable. Both editor
 * methods create a new TextSectionEditorView with a TextSectionEditorViewModel over the same
 * TextSection. ShowContentEditor opens it through the base class as a 600 by 250 modal dialog.
 */
using System.Windows.Controls;
using Languages;
using Reports.Contracts;

namespace Desktop.Reports.Editors.Factories;

public class TextEditorFactory : EditorFactoryBase
{
    public TextEditorFactory(TextSectionDto textSection)
    {
        TextSection = textSection;
        IsEditable = true;
        Label = Language.GetLang("LANG_TEXT");
    }

    public TextSectionDto TextSection { get; }
    public int DefaultHeight => 250;
    public int DefaultWidth => 600;

    public override UserControl CreateContentEditorView()
    {
        var view = new TextSectionEditorView();
        var vm = new TextSectionEditorViewModel(TextSection);
        view.DataContext = vm;
        return view;
    }

    public override void ShowContentEditor(ContentSectionDto contentSection)
    {
        var view = new TextSectionEditorView();
        var viewModel = new TextSectionEditorViewModel(TextSection);
        ShowContentEditor(contentSection, view, viewModel, DefaultWidth, DefaultHeight);
    }
}
