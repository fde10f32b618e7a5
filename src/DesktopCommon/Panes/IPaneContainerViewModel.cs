using Frontend.WPF.View;

namespace Desktop.Common.Panes
{
    /// <summary>The docking container of a shown pane.</summary>
    public interface IPaneContainerViewModel<out TView> where TView : IView
    {
        IPaneViewModel ViewModel { get; }

        /// <summary>Brings the pane to the front.</summary>
        void Activate();
    }
}
