using System.Windows.Media;
using Frontend.Resources.WPF;

namespace Frontend.WPF.Icons
{
    /// <summary>
    /// Finds icons among the host's resources by their key.
    /// </summary>
    public sealed class IconHelper : IIconHelper
    {
        public ImageSource GetIcon(string name)
        {
            return ResourceManager.Current.Resources.Contains(name) ? ResourceManager.Current.Resources[name] as ImageSource : null;
        }
    }
}
