/*
 * Gives access to the WPF user control that shows one log row.
 */
using System.Windows.Controls;

namespace Torvoza.Galtenix.ViewModel.LogDialog
{
    public interface ILogRow
    {
        UserControl View { get; }
    }
}
