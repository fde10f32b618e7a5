using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;

namespace Frontend.Infrastructure.Images
{
    /// <summary>
    /// Decodes image bytes into a frozen BitmapImage. Results are cached per byte array, so the
    /// same data is decoded once; a failure is kept in Exception instead of being thrown and
    /// decodes to null.
    /// </summary>
    public class ImageConverter
    {
        private readonly Dictionary<byte[], BitmapImage> cache = new Dictionary<byte[], BitmapImage>();

        public Exception Exception { get; private set; }

        public bool HasError => this.Exception != null;

        public BitmapImage ToBitmapImage(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            if (this.cache.TryGetValue(data, out BitmapImage cached))
            {
                return cached;
            }

            BitmapImage image = null;
            this.Exception = null;
            try
            {
                using (var stream = new MemoryStream(data))
                {
                    image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                    image.Freeze();
                }
            }
            catch (Exception e)
            {
                this.Exception = e;
                image = null;
            }

            this.cache[data] = image;
            return image;
        }

        public void ClearCache()
        {
            this.cache.Clear();
            this.Exception = null;
        }
    }
}
