using System.Windows;

namespace Frontend.Infrastructure
{
    /// <summary>
    /// Returns the client's main window (bound in the container to GaltenixClient.Current).
    /// </summary>
    public delegate Window GetMainWindow();
}
