namespace Domain
{
    using global::System.Collections.Generic;
    using global::System.IO;
    using Infrastructure;
    using Infrastructure.Extensions;
    using Infrastructure.ORM;

    public class FileMeta : DbParametricItem, IPermissionCheck
    {
        /// <summary>
        /// Once set by MarkReadOnly it is never cleared, so the file stays read-only for every
        /// user.
        /// </summary>
        private bool readOnlyOverride;

        public FileMeta()
        {
            // Starts empty so CopyFrom and callers can add to it without a null check.
            this.Classifications = new List<FileClassification>();
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Type { get; set; }

        public string Description { get; set; }

        public int Size { get; set; }

        public int CompressedSize { get; set; }

        public int Revision { get; set; }

        public global::System.DateTime Updated { get; set; }

        public GaltenixUser UpdatedBy { get; set; }

        public global::System.DateTime Created { get; set; }

        public GaltenixUser CreatedBy { get; set; }

        public IList<FileClassification> Classifications { get; set; }

        public string TempPath { get; set; }

        /// <summary>The kind of file table the file is kept in (a FileSource name, e.g. "TDB_FILE").</summary>
        public string DatabaseSource { get; set; }

        /// <summary>Whether an upload of this file makes a new document (else it replaces the one with this Id).</summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// Formatted from Size, the uncompressed byte count, not from CompressedSize.
        /// </summary>
        public string SizeAsString => FileSystemHelper.FormatByteSize(this.Size);

        public string NameWithoutExtension => Path.GetFileNameWithoutExtension(this.Name);

        /// <summary>
        /// Checks whether the given user is allowed to view this file.
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>True, if the user is allowed to view the file.</returns>
        public virtual bool HasReadPermission(IUserPermission user)
        {
            // By default nobody may read; subclasses must override to grant access.
            return false;
        }

        /// <summary>
        /// Marks the file explicitly as read-only
        /// </summary>
        public void MarkReadOnly()
        {
            this.readOnlyOverride = true;
        }

        /// <summary>
        /// Checks whether the given user is allowed to upload, edit or move the file.
        /// </summary>
        /// <param name="user">
        /// The user.
        /// </param>
        /// <returns>
        /// True, if the user is not allowed to upload, edit or move the file.
        /// </returns>
        public virtual bool IsReadOnly(IUserPermission user)
        {
            // The explicit mark takes precedence over the per-user check.
            return this.readOnlyOverride || this.IsReadOnlyFor(user);
        }

        /// <summary>
        /// Copies the file data from the given file into this file overwriting any existing
        /// data.
        /// </summary>
        /// <remarks>
        /// Attention this is a shallow copy, so only file info are copied and the reference
        /// to udapter file data will not be copied.
        /// </remarks>
        /// <param name="sourceFile">
        /// The source File.
        /// </param>
        public void CopyFrom(FileMeta sourceFile)
        {
            // Copying onto itself would clear its own classifications before reading them, so the
            // self case returns early.
            if (this == sourceFile)
            {
                return;
            }

            // Id is not copied, so this file keeps its own identity.
            this.Name = sourceFile.Name;
            this.Type = sourceFile.Type;
            this.Description = sourceFile.Description;
            this.Size = sourceFile.Size;
            this.CompressedSize = sourceFile.CompressedSize;
            this.Revision = sourceFile.Revision;
            this.Updated = sourceFile.Updated;
            this.UpdatedBy = sourceFile.UpdatedBy;
            this.Created = sourceFile.Created;
            this.CreatedBy = sourceFile.CreatedBy;
            this.TempPath = sourceFile.TempPath;
            // Classifications are replaced like every other field.
            this.Classifications.Clear();
            this.Classifications.AddRange(sourceFile.Classifications);
        }

        /// <summary>
        /// Checks whether the given user is allowed to upload, edit or move the file.
        /// </summary>
        /// <param name="user">
        /// The user.
        /// </param>
        /// <returns>
        /// True, if the user is not allowed to upload, edit or move the file.
        /// </returns>
        protected virtual bool IsReadOnlyFor(IUserPermission user)
        {
            // Default denies write access to everyone; subclasses narrow it per user.
            return true;
        }
    }
}
