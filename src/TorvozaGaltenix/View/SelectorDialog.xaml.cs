/*
 * Modal picker window that is its own data context, exposing an item list, a display member path
 * and the selected item for XAML to bind. Show copies the typed list into object form, runs the
 * dialog modally and casts the selection back to T. It returns null unless DialogResult is true.
 * OK is enabled only while an item is selected, and every SelectedItem assignment re-raises that
 * check so the button state follows the selection.
 */
using Frontend.Infrastructure.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace Torvoza.Galtenix.View
{
    public partial class SelectorDialog : Window
    {
        private object selectedItem;

        public SelectorDialog(List<object> items, string displaymemberpath) : this()
        {
            Items = items;
            DisplayMemberPath = displaymemberpath;
        }

        private SelectorDialog()
        {
            InitializeComponent();
            DataContext = this;
            OKCommand = new DelegateCommand(delegate
            {
                DialogResult = true;
                Close();
            }, delegate(object p) { return SelectedItem != null; });
            CancelCommand = new DelegateCommand(delegate()
            {
                // Cancel clears the selection and leaves DialogResult unset, so Show returns null.
                SelectedItem = null;
                Close();
            });
        }

        public List<object> Items { get; set; }

        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                OKCommand.RaiseCanExecuteChanged();
            }
        }

        public string DisplayMemberPath { get; set; }
        public DelegateCommand OKCommand { get; set; }
        public DelegateCommand CancelCommand { get; set; }

        public static T Show<T>(string title, List<T> items, string displaymemberpath) where T : class
        {
            var ed = new SelectorDialog { Items = items.ToList<object>(), DisplayMemberPath = displaymemberpath, Title = title };
            ed.ShowDialog();
            return ed.DialogResult == true ? (T)ed.SelectedItem : null;
        }
    }
}
