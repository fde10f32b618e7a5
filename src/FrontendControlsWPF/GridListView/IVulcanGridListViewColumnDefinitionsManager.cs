using System;
using System.Collections.Generic;

namespace Frontend.Controls.WPF.GridListView
{
    /// <summary>
    /// Defines a grid list view with all available columns
    /// </summary>
    public interface IVulcanGridListViewColumnDefinitionsManager
    {
        /// <summary>
        /// The collection of available columns
        /// </summary>
        GridListViewColumnDefinitionCollection ColumnCollection { get; }

        /// <summary>
        /// The persister to use to store and load columns
        /// </summary>
        IColumnPersisterManager PersisterManager { get; }

        /// <summary>
        /// Creates or finds the column with this id and adds it, returning the resulting
        /// definition.
        /// </summary>
        IGridListViewColumnDefinition AddColumnById(string id);

        /// <summary>
        /// Gets the current visible columns
        /// </summary>
        IList<IGridListViewColumnDefinition> GetCurrentVisibleColumns();

        /// <summary>
        /// Loads the columns.
        /// </summary>
        void Load();

        /// <summary>
        /// Saves the given column state.
        /// </summary>
        void Save(IList<IGridListViewColumnDefinition> columnState);

        /// <summary>
        /// Adds the given column.
        /// </summary>
        /// <param name="column">The column.</param>
        void Add(IGridListViewColumnDefinition column);

        /// <summary>
        /// Removes the given column
        /// </summary>
        void Remove(IGridListViewColumnDefinition column);

        /// <summary>
        /// Adds only definitions not already present, so the same set can be merged in more than
        /// once without duplicating columns.
        /// </summary>
        void AddRangeUnique(IEnumerable<IGridListViewColumnDefinition> columnDefinitions);

        /// <summary>
        /// The callback receives a column id and the existing definitions and returns the
        /// definition to use for that id.
        /// </summary>
        void RegisterCreateOrFindCreateColumnCallback(
            Func<string, IEnumerable<IGridListViewColumnDefinition>, IGridListViewColumnDefinition> callback);

        /// <summary>
        /// The key identifies which list's stored column state is loaded and saved.
        /// </summary>
        void RegisterKey(string key);

        /// <summary>
        /// Looks up a column by the binding path of the data it shows.
        /// </summary>
        IGridListViewColumnDefinition GetByBindingPath(string bindingPath);
    }
}
