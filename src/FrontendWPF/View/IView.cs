using System.Windows.Threading;

namespace Frontend.WPF.View
{
    /// <summary>
    /// A view whose view model is its DataContext.
    /// </summary>
    public interface IView
    {
        object DataContext { set; }

        Dispatcher Dispatcher { get; }
    }
}
