using System;
using System.Windows;
using Galtenix.Client.MainViews.Configuration;

namespace Galtenix.Client.MainViews.ViewTypes
{
    /// <summary>
    /// Checks a custom view configuration at start: it must name a view the main window can show.
    /// </summary>
    public class CustomMainViewValidator
    {
        public void Validate(ICustomViewConfiguration configuration)
        {
            if (configuration.ViewType == null || !typeof(UIElement).IsAssignableFrom(configuration.ViewType))
            {
                throw new InvalidOperationException(
                    $"The custom main view {configuration.GetType().Name} must name a WPF element type as its view, not '{configuration.ViewType}'.");
            }
        }
    }
}
