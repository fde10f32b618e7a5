/*
 * View contract for an edit widget with an adjustable label width and a way to focus its control.
 */
using Frontend.WPF.View;
using System.Windows.Controls;

namespace Torvoza.Galtenix.Settings.View.EditWidgets
{
    public interface IWidgetView : IView
    {
        double LabelWidth { get; set; }
        void FocusOnControl();
    }
}
