#region Using Directives

using System.IO;

#endregion

namespace Desktop.Common.Files
{
    /// <summary>
    ///     Describes a file that exists on disk, with the full path and the file name in two separate properties.
    /// </summary>
    public class FileOnDisk
    {
        #region Constructors

        public FileOnDisk(string pathAndFileName)
        {
            // The file name is taken from the text of the path; the disk is not checked.
            Name = Path.GetFileName(pathAndFileName);
            PathAndFileName = pathAndFileName;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets the name of the file on disk. Does not contain the path.
        /// </summary>
        public string Name { get; }

        /// <summary>
        ///     Gets the full path and file name on disk.
        /// </summary>
        public string PathAndFileName { get; }

        #endregion
    }
}
