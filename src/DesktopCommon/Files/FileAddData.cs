/*
 * Collects existing files chosen for adding, wrapping each path as a FileOnDisk; the path-taking
 * constructor filters the input once, and the resulting list stays open to later changes through
 * Files.
 */
#region Using Directives

using System.Collections.Generic;
using System.IO;
using System.Linq;

#endregion

namespace Desktop.Common.Files
{
    /// <summary>
    ///     Contains existing files on disk to add to the file management system.
    /// </summary>
    public class FileAddData
    {
        #region Fields

        private readonly List<FileOnDisk> files = new List<FileOnDisk>();

        #endregion

        #region Constructors

        public FileAddData()
        {
        }

        public FileAddData(IEnumerable<string> files)
        {
            // Duplicates are removed first by exact, case-sensitive string equality, then null or
            // empty entries and paths with no existing file are dropped; e.g. {"a.txt", "a.txt",
            // ""} yields at most one entry.
            IEnumerable<FileOnDisk> fileObjects = files.Distinct().Where(file => !string.IsNullOrEmpty(file) && System.IO.File.Exists(file)).Select(file => new FileOnDisk(file));
            this.files.AddRange(fileObjects);
        }

        #endregion

        #region Properties

        public IList<FileOnDisk> Files
        {
            get { return files; }
        }

        #endregion
    }
}
