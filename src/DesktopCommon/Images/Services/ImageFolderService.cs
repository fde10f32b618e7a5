/*
 * Lists the files in a folder whose extension marks them as images, optionally searching
 * subfolders too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32.SafeHandles;

namespace Desktop.Common.Images.Services
{
    public class ImageFolderService
    {
        private readonly List<string> imageExtensions = new List<string>
        {
            ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".tiff", ".tif"
        };

        public List<string> ReadFolder(string path, bool recursive = false)
        {
            var files = recursive ? Directory.GetFiles(path, "*", SearchOption.AllDirectories) : Directory.GetFiles(path);

            var list = new List<string>();

            foreach (var file in files)
            {
                // Lowercasing lets ".JPG" match the list. A file with no extension gives an empty
                // string, which is not in the list, so that file is skipped.
                var extension = Path.GetExtension(file)?.ToLower();
                if (imageExtensions.Contains(extension))
                {
                    list.Add(file);
                }
            }

            return list;
        }
    }
}
