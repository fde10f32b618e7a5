using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Desktop.Rooms.Dialogs
{
    /// <summary>
    /// Asks for the number of a copied or moved room level (its XAML is absent from the first
    /// commit): OK takes a number that is not empty and not yet used in the target.
    /// </summary>
    public class SetRoomLevelNumberView : Window
    {
        private readonly IReadOnlyList<string> existingNumbers;
        private readonly TextBox number = new TextBox { MinWidth = 160, Margin = new Thickness(0, 4, 0, 4) };
        private readonly Button ok = new Button { Content = Languages.Language.GetLang("LANG_OK"), MinWidth = 75, IsDefault = true, IsEnabled = false };

        public SetRoomLevelNumberView(IReadOnlyList<string> existingNumbers)
        {
            this.existingNumbers = existingNumbers ?? new List<string>();
            Title = Languages.Language.GetLang("LANG_NUMBER");
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            number.TextChanged += (_, _) => ok.IsEnabled = IsValid(number.Text);
            ok.Click += (_, _) => DialogResult = true;
            var cancel = new Button { Content = Languages.Language.GetLang("LANG_CANCEL"), MinWidth = 75, IsCancel = true, Margin = new Thickness(4, 0, 0, 0) };

            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            var content = new StackPanel { Margin = new Thickness(8) };
            content.Children.Add(new TextBlock { Text = Languages.Language.GetLang("LANG_NUMBER") });
            content.Children.Add(number);
            content.Children.Add(buttons);
            Content = content;
        }

        public string GetNumber() => number.Text.Trim();

        private bool IsValid(string text) =>
            !string.IsNullOrWhiteSpace(text) && !existingNumbers.Contains(text.Trim());
    }
}
