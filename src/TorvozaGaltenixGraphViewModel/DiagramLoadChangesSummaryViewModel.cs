/*
 * Holds the list of change descriptions to show after a diagram load, and offers a command that
 * closes the view.
 */
using Frontend.Infrastructure.Commands;
using Frontend.WPF.ViewModel;
using System.Collections.ObjectModel;

namespace Torvoza.Galtenix.Graph.ViewModel
{
    class DiagramLoadChangesSummaryViewModel : ViewModelBase
    {
        public ObservableCollection<string> DiagramChanges { get; }
        public DelegateCommand CloseCommand { get; }

        public DiagramLoadChangesSummaryViewModel(ObservableCollection<string> diagramChanges)
        {
            // Keeps the caller's collection itself rather than a copy, so later changes to it show
            // up in the bound view.
            DiagramChanges = diagramChanges;

            CloseCommand = new DelegateCommand(() => Close());
        }
    }

}
