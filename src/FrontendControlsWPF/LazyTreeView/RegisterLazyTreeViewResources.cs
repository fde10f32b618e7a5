using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Frontend.Resources.WPF.ResourceDictionaryVault;

namespace Frontend.Controls.WPF.LazyTreeView
{
    /// <summary>
    /// The styles the search bar (<see cref="SearchNavigateView"/>) names, which no other resource
    /// dictionary holds: plain icon buttons and their glyphs.
    /// </summary>
    public class RegisterLazyTreeViewResources : IHaveResourceDictionariesToRegister
    {
        public IEnumerable<ResourceDictionary> GetDictionaries()
        {
            var iconButton = new Style(typeof(Button));
            iconButton.Setters.Add(new Setter(Control.BackgroundProperty, Brushes.Transparent));
            iconButton.Setters.Add(new Setter(Control.BorderThicknessProperty, new Thickness(0)));
            iconButton.Setters.Add(new Setter(Control.PaddingProperty, new Thickness(2)));
            var iconText = new Style(typeof(TextBlock));
            iconText.Setters.Add(new Setter(TextBlock.FontSizeProperty, 14.0));
            yield return new ResourceDictionary
            {
                ["WhiteBrush"] = Brushes.White,
                ["SystemIconButtonStyle"] = iconButton,
                ["SystemIconTextBlockStyle"] = iconText,
            };
        }
    }
}
