using System;

namespace Desktop.Common.Images.Exceptions
{
    /// <summary>A stored picture has no picture data to write out.</summary>
    public class ImageDataMissingException : Exception
    {
        public ImageDataMissingException(string message) : base(message)
        {
        }
    }
}
