using System.Threading;
using System.Threading.Tasks;
using Desktop.Common.PaneTitles;
using Frontend.WPF.View;
using Frontend.WPF.ViewModel;

namespace Desktop.Common.Panes
{
    /// <summary>A pane of a perspective (log, properties, specification, IFC viewer, …).</summary>
    public interface IPaneViewModel
    {
        IView View { get; }

        Title Title { get; }

        /// <summary>Names the pane in the saved layout.</summary>
        string SerializationTag { get; }

        bool CanClosePane { get; }

        PaneDockPosition DefaultPaneDockPosition { get; }

        Task<bool> TryCloseAsync(CanAbort canAbort, CancellationToken cancellationToken = default);

        bool CanFocus();

        Task OnFocusedAsync(CancellationToken cancellationToken = default);
    }
}
