/*
 * Holds the error messages and the imported count of an image import.
 */
using System.Collections.Generic;

namespace Desktop.Common.Images.Services
{
    public class ImageImportResult
    {
        public List<string> Errors { get; set; }
        public int ImagesImported { get; set; }
    }
}
