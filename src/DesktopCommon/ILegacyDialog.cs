using System;
using System.Collections.Generic;
using System.ComponentModel;
using Desktop.Common.CommonDialogs;
using Domain;
using Infrastructure.ORM.Attribute;

namespace Desktop.Common
{
    /// <summary>
    /// The selection dialogs of the older WPF library (MIDAFEN2) as the desktop commands use them.
    /// </summary>
    public interface ILegacyDialog
    {
        /// <summary>
        /// Opens the file selection dialog: files by classification tree or by search; the callback
        /// gets the chosen files.
        /// </summary>
        void FileMultiple(string title,
            Action<IList<FileMeta>> callback,
            Func<FileClassification, IList<FileMeta>> leavesFunc,
            Func<string, SortDescriptionCollection, ICollection<AttributeDefinition>, IList<FileMeta>> searchFilter,
            DbSelectAttributeDefinition filesCountAttribute,
            Action<IList<FileMeta>, ICollection<AttributeDefinition>> reloadAction,
            bool multiSelect);

        /// <summary>
        /// Opens the selection dialog of one classification entry of the type; the result tells
        /// whether the user chose one.
        /// </summary>
        SelectSingleEntityResultSet<ClassificationEntry> SelectClassification(ClassificationType classificationType);
    }
}
