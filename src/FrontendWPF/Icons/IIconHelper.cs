using System.Windows.Media;

namespace Frontend.WPF.Icons
{
    public interface IIconHelper
    {
        /// <summary>
        /// The icon of that resource name; null when the host has none of that name.
        /// </summary>
        ImageSource GetIcon(string name);
    }
}
