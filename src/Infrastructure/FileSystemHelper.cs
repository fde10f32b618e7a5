using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Infrastructure
{
    /// <summary>
    /// File names, sizes and the program's temporary folder.
    /// </summary>
    public static class FileSystemHelper
    {
        private static readonly string[] sizeUnits = { "B", "KB", "MB", "GB", "TB" };

        /// <summary> The byte count in the largest unit it reaches (1024 steps), e.g. "1.5 KB". </summary>
        public static string FormatByteSize(long bytes)
        {
            double size = bytes;
            var unit = 0;
            while (Math.Abs(size) >= 1024 && unit < sizeUnits.Length - 1)
            {
                size /= 1024;
                unit++;
            }

            return string.Format(CultureInfo.CurrentCulture, unit == 0 ? "{0:0} {1}" : "{0:0.#} {1}", size, sizeUnits[unit]);
        }

        /// <summary> The name with each character a file name may not hold replaced by "_". </summary>
        public static string GetValidFileName(string fileName)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string((fileName ?? string.Empty).Select(c => invalid.Contains(c) || char.IsControl(c) ? '_' : c).ToArray());
        }

        /// <summary> The program's temporary folder (made when missing). </summary>
        public static string GetTempPath()
        {
            var path = GaltenixInfo.GetTempDataPath();
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary> A new, not yet existing file name in the program's temporary folder with the extension (without the dot). </summary>
        public static string GetTempFileName(string extension)
        {
            var name = Guid.NewGuid().ToString("N");
            if (!string.IsNullOrEmpty(extension))
            {
                name += "." + extension;
            }

            return Path.Combine(GetTempPath(), name);
        }

        /// <summary>
        /// The path itself when no file is there, else the first free "name (n).ext" with n from 1
        /// to maxAttempts; the path itself when all of those are taken too.
        /// </summary>
        public static string MakeUniqueFileName(string path, int maxAttempts)
        {
            if (!File.Exists(path))
            {
                return path;
            }

            var folder = Path.GetDirectoryName(path) ?? string.Empty;
            var name = Path.GetFileNameWithoutExtension(path);
            var extension = Path.GetExtension(path);
            for (var n = 1; n <= maxAttempts; n++)
            {
                var candidate = Path.Combine(folder, $"{name} ({n}){extension}");
                if (!File.Exists(candidate))
                {
                    return candidate;
                }
            }

            return path;
        }

        /// <summary> Deletes the folder with everything in it, read-only files too; a missing folder is no error. </summary>
        public static void ForceDeleteDirectory(string path)
        {
            var directory = new DirectoryInfo(path);
            if (!directory.Exists)
            {
                return;
            }

            foreach (var info in directory.EnumerateFileSystemInfos("*", SearchOption.AllDirectories))
            {
                info.Attributes = FileAttributes.Normal;
            }

            directory.Delete(true);
        }
    }
}
