/*
 * Code-behind for a view that loads its XAML, exposes GuiControlInternal as GuiControl, and
 * implements IView by forwarding DataContext and Dispatcher to its own members.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Threading;
using Frontend.WPF.View;

namespace Desktop.Common.DynGui
{
    /// <summary>
    /// Interaction logic for SpecificationPaneView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class SpecificationPaneView : IView
    {
        public SpecificationPaneView()
        {
            InitializeComponent();
        }

        public DynGuiControl GuiControl => GuiControlInternal;

        #region IView
        /// <summary>
        /// IView asks only for a setter, and it writes the element's own DataContext.
        /// </summary>
        object IView.DataContext
        {
            set => DataContext = value;
        }

        Dispatcher IView.Dispatcher => Dispatcher;

        #endregion

    }
}
