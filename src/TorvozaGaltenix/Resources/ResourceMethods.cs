/*
 * Loads a bitmap by name from the assembly's embedded Images resources on every call, converts it
 * to a WPF ImageSource, and disposes the bitmap afterwards.
 */
using Frontend.Infrastructure.Images;
using System.Reflection;
using System.Resources;

namespace Torvoza.Galtenix.Resources
{
    public class ResourceMethods
    {
        public static System.Windows.Media.ImageSource GetGaltenixLogo()
        {
            ResourceManager rm = new ResourceManager("Torvoza.Galtenix.Resources.Images", Assembly.GetExecutingAssembly());
            using (System.Drawing.Bitmap bitmap = (System.Drawing.Bitmap)rm.GetObject("galtenix_pos"))
            {
                return bitmap.ToImageSource();
            }
        }
    }
}
