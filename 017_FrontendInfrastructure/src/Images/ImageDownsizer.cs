using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Frontend.Infrastructure.Images
{
    /// <summary>
    /// Writes a copy of a picture, scaled down to a greatest height, into a new temporary file, so
    /// the user's file is left as it is. A failure is kept in <see cref="Exception"/>.
    /// </summary>
    public sealed class ImageDownsizer
    {
        private ImageDownsizer()
        {
        }

        public bool HasError => Exception != null;

        public Exception Exception { get; private set; }

        /// <summary>
        /// A picture no higher than maxHeight is copied as it is; a higher one is scaled to that
        /// height, keeping its proportions, in the picture's own format.
        /// </summary>
        public static ImageDownsizer DownSizeAndSave(string fileName, int maxHeight, out string downsizedFileName)
        {
            var downsizer = new ImageDownsizer();
            downsizedFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(fileName));
            try
            {
                using (var image = Image.FromFile(fileName))
                {
                    if (maxHeight <= 0 || image.Height <= maxHeight)
                    {
                        File.Copy(fileName, downsizedFileName);
                    }
                    else
                    {
                        var width = Math.Max(1, (int)Math.Round(image.Width * (double)maxHeight / image.Height));
                        using (var scaled = new Bitmap(image, width, maxHeight))
                        {
                            scaled.Save(downsizedFileName, image.RawFormat);
                        }
                    }
                }
            }
            catch (Exception e) when (e is OutOfMemoryException || e is IOException || e is ArgumentException || e is UnauthorizedAccessException || e is ExternalException)
            {
                downsizer.Exception = e;
            }

            return downsizer;
        }
    }
}
