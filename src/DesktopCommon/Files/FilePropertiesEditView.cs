using System.Windows.Controls;
using System.Windows.Threading;
using Frontend.WPF.View;

namespace Desktop.Common.Files
{
    /// <summary>
    /// The view of FileEditPropertiesViewModel (the file properties pane).
    /// </summary>
    public class FilePropertiesEditView : UserControl, IView
    {
        object IView.DataContext { set => this.DataContext = value; }
        Dispatcher IView.Dispatcher => this.Dispatcher;
    }
}
