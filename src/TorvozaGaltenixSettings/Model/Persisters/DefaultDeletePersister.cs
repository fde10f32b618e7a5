/*
 * Deletes a stored row by its key. The WHERE clause joins "name = ?" with AND for each key column
 * that is not multi-select. The parameters come from OriginalValues, so a row whose key was edited
 * still deletes the record that was loaded.
 */
using Torvoza.Galtenix.Library;
using System.Collections.Generic;
using System.Linq;

namespace Torvoza.Galtenix.Settings.Model.Persisters
{
    public class DefaultDeletePersister : IPersister
    {
        private readonly SettingsTable mapping;

        public DefaultDeletePersister(SettingsTable mapping)
        {
            this.mapping = mapping;
        }

        public virtual bool Persist(SettingsRow row)
        {
            // Aggregate has no seed, so a table with no qualifying key columns throws
            // InvalidOperationException here.
            var query = $"DELETE FROM {this.mapping.TableName} WHERE {this.mapping.Columns.Where(x => !x.IsA<MultiSelectSettingsColumn>()).Where(x => x.IsA<KeySettingsColumn>())
                                    .Select(x => x.ColumnName + " = ?")
                                    .Aggregate((x1, x2) => x1 + " AND " + x2)}";
            var parameters = new List<object>();
            // This loop must apply the same filter in the same column order as the clause above,
            // so that each parameter lines up with its ? placeholder.
            for (var i = 0; i < this.mapping.Columns.Count(); i++)
            {
                var col = this.mapping.Columns.ElementAt(i);
                if (!col.IsA<MultiSelectSettingsColumn>() && col.IsA<KeySettingsColumn>())
                {
                    // The index i pairs each column with the cell at the same position, which
                    // relies on rows holding one value per column in Columns order.
                    var value = row.OriginalValues.ElementAt(i);
                    parameters.Add(col.GetParameterFor(value));
                }
            }
            return QueryLegacy.ExecuteNonQuery(query, parameters.ToArray());
        }
    }
}
