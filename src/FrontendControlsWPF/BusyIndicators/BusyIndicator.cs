using System.Windows;
using System.Windows.Controls;

namespace Frontend.Controls.WPF.BusyIndicators
{
    /// <summary>
    /// A small running indicator shown while work goes on.
    /// </summary>
    public class BusyIndicator : ProgressBar
    {
        public BusyIndicator()
        {
            IsIndeterminate = true;
            Width = 80;
            Height = 12;
            VerticalAlignment = VerticalAlignment.Center;
        }
    }
}
