using System.Windows.Controls;

namespace Frontend.Controls.WPF.Interop
{
    /// <summary>
    /// The base of the client's WPF controls that are hosted in legacy (VO) windows.
    /// </summary>
    public class GaltenixUserControl : UserControl
    {
    }
}
