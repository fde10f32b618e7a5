using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Frontend.Controls.WPF.RichTextControl;
using Infrastructure.DynGUI;

namespace Desktop.Common.DynGui.GuiElements.Popups
{
    /// <summary>
    /// Opens a larger editor window (F2) over a multi-line field. The window edits the element's
    /// value directly, so its edits count as the field's own.
    /// </summary>
    public class RichTextBoxPopupController
    {
        public void ShowPopup(IFieldDefinition fieldDefinition, PopUpBackgroundColor background, GuiElement element)
        {
            var editor = new RichTextBoxControl
            {
                Mode = RichTextBoxMode.SimpleMultiLine,
                IsReadOnly = element.IsReadOnly,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            };
            if (background == PopUpBackgroundColor.Yellow)
                editor.Background = Brushes.LightYellow;
            editor.SpellCheck.IsEnabled = true;
            editor.SetBinding(RichTextBoxControl.TextProperty, new Binding(nameof(GuiElement.Value))
            {
                Source = element,
                Converter = GuiElementSimpleMultiLine.TextConverter,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

            var window = new Window
            {
                Title = string.IsNullOrEmpty(fieldDefinition.Label) ? fieldDefinition.GuiText : fieldDefinition.Label,
                Content = editor,
                Width = 700,
                Height = 500,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Window.GetWindow(element.VisualElement)
            };
            window.Loaded += (s, e) => editor.Focus();
            window.ShowDialog();
            BindingOperations.ClearBinding(editor, RichTextBoxControl.TextProperty);
        }
    }
}
