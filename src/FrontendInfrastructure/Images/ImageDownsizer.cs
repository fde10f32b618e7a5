using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Frontend.Infrastructure.Images
{
    /// <summary>
    /// Writes a copy of an image file to a temporary file, scaled down to a maximum height (the
    /// width keeps its ratio); smaller images are copied as they are. The original file is left
    /// untouched. A failure is kept in Exception instead of being thrown.
    /// </summary>
    public class ImageDownsizer
    {
        public Exception Exception { get; private set; }

        public bool HasError => this.Exception != null;

        public static ImageDownsizer DownSizeAndSave(string fileName, int maxHeight, out string downsizedFileName)
        {
            var downsizer = new ImageDownsizer();
            downsizedFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(fileName));
            try
            {
                using (var image = Image.FromFile(fileName))
                {
                    if (image.Height <= maxHeight)
                    {
                        File.Copy(fileName, downsizedFileName);
                        return downsizer;
                    }

                    var width = Math.Max(1, (int)Math.Round((double)image.Width * maxHeight / image.Height));
                    using (var scaled = new Bitmap(width, maxHeight))
                    {
                        using (var graphics = Graphics.FromImage(scaled))
                        {
                            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            graphics.DrawImage(image, 0, 0, width, maxHeight);
                        }

                        var format = image.RawFormat.Equals(ImageFormat.MemoryBmp) ? ImageFormat.Png : image.RawFormat;
                        scaled.Save(downsizedFileName, format);
                    }
                }
            }
            catch (Exception e)
            {
                downsizer.Exception = e;
            }

            return downsizer;
        }
    }
}
