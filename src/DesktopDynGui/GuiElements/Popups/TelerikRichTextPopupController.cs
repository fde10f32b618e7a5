using System.Windows;
using System.Windows.Controls;
using Desktop.Common.DynGui.GuiElements;
using Infrastructure.DynGUI;

namespace Desktop.DynGui.GuiElements.Popups
{
    /// <summary>
    /// The F2 editor of a rich-text field: the field's own editor is moved into a larger window
    /// while it is open and put back afterwards, so edits there are the field's edits.
    /// </summary>
    public class TelerikRichTextPopupController
    {
        /// <summary>Returns whether the field has changed: before the window opened or in it.</summary>
        public bool ShowPopup(IFieldDefinition fieldDefinition, GuiElement element, bool hasChanged)
        {
            var editor = (TelerikRadRichTextBox)element.Control;
            var host = element.VisualElement as Border;
            var owner = Window.GetWindow(element.VisualElement);
            var width = editor.Width;
            var height = editor.Height;

            if (host != null) host.Child = null;
            editor.Width = double.NaN;
            editor.Height = double.NaN;

            var window = new Window
            {
                Title = string.IsNullOrEmpty(fieldDefinition.Label) ? fieldDefinition.GuiText : fieldDefinition.Label,
                Content = editor,
                Width = 800,
                Height = 600,
                Owner = owner,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen
            };

            try
            {
                window.ShowDialog();
            }
            finally
            {
                window.Content = null;
                editor.Width = width;
                editor.Height = height;
                if (host != null) host.Child = editor;
            }

            return hasChanged || editor.ContentHasChanged;
        }
    }
}
