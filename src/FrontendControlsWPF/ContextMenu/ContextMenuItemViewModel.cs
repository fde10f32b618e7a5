using System.Collections.ObjectModel;
using System.Windows.Input;
using Frontend.WPF.PropertyChanged;

namespace Frontend.Controls.WPF.ContextMenu
{
    /// <summary>
    /// One entry of a bound context menu: its text, the command it runs with its parameter, a
    /// check mark, and the entries of its submenu. Separator stands for a dividing line.
    /// </summary>
    public class ContextMenuItemViewModel : PropertyChangedImpl
    {
        /// <summary>
        /// The dividing line between groups of entries (no header, no command).
        /// </summary>
        public static readonly ContextMenuItemViewModel Separator = new ContextMenuItemViewModel(null, null) { IsSeparator = true };

        private bool isChecked;

        public ContextMenuItemViewModel(string header, ICommand command)
        {
            Header = header;
            Command = command;
        }

        public string Header { get; }

        public ICommand Command { get; }

        public object Parameter { get; set; }

        public bool IsSeparator { get; private set; }

        public bool IsChecked
        {
            get => isChecked;
            set
            {
                isChecked = value;
                Notify();
            }
        }

        public ObservableCollection<ContextMenuItemViewModel> SubMenuItems { get; } = new ObservableCollection<ContextMenuItemViewModel>();
    }
}
