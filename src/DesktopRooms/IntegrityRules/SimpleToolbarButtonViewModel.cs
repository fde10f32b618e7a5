/*
 * Holds a toolbar button's title, command and icon name for binding. The large icon is looked up
 * by that name in the "common" icon set on every read, and the button always reports itself
 * enabled.
 */
using System.Windows.Input;
using System.Windows.Media;
using Frontend.WPF.Icons;
using Frontend.WPF.ViewModel;

namespace Desktop.Rooms.IntegrityRules
{
    public class SimpleToolbarButtonViewModel : ViewModelBase
    {
        private readonly string icon;

        public SimpleToolbarButtonViewModel(string title, ICommand command, string icon)
        {
            this.icon = icon;
            this.Title = title;
            this.Command = command;
        }

        public string Title { get; }

        public ICommand Command { get; }

        public ImageSource? LargeIcon => IconManager.GetImage("common", this.icon);

        public bool IsEnabled => true;
    }
}
