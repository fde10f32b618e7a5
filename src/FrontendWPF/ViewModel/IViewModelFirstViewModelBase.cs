/*
 * Contract for a view model that exposes its view and offers Load and Unload calls.
 */
using Frontend.WPF.View;
namespace Frontend.WPF.ViewModel
{
    public interface IViewModelFirstViewModelBase : IViewModelBase
    {
        IView View { get; }
        void Unload();
        void Load();
    }
}
