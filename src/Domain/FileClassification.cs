using System.Collections.Generic;
using Infrastructure.ORM;

namespace Domain
{
    /// <summary>
    /// A folder of the file classification tree; a file may be filed under any number of them.
    /// Files are added to the selected folders (AddFileAndLinkToCommand), so it is an ISupportFile
    /// whose files are of no one kind.
    /// </summary>
    public class FileClassification : DbParametricItem, ISupportFile
    {
        public FileClassification()
        {
            this.Files = new List<FileMeta>();
            this.SubClassifications = new List<FileClassification>();
        }

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary> The folder's path from the root of the tree (names joined with " / "). </summary>
        public string FullName { get; set; }

        /// <summary> The parent folder's id; 0 for a folder at the root. </summary>
        public int ParentId { get; set; }

        public int Position { get; set; }

        /// <summary> Files put in this folder by the caller (not read from the database). </summary>
        public IList<FileMeta> Files { get; set; }

        public IList<FileClassification> SubClassifications { get; set; }

        /// <summary>The classification tree is shared by all projects: only an administrator may edit it.</summary>
        public bool IsReadOnly(IUserPermission user)
        {
            return !user.IsAdmin;
        }
    }
}
