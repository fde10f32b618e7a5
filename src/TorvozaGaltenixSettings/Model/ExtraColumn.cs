/*
 * Reads and writes one field of the table rows picked by a fixed condition, outside any settings
 * table. GetInitialValue returns the field's non-blank text or null. Persist writes a new value
 * through a single positional parameter built by GetParameterFor.
 */
using Torvoza.Galtenix.Settings.Model.Persisters;
using System.Collections.Generic;
using System.Data;
using Torvoza.Galtenix.Library;

namespace Torvoza.Galtenix.Settings.Model
{
    public class ExtraColumn : SettingsColumn
    {
        private readonly string tableName;
        private readonly string whereClause;

        public ExtraColumn(string tableName, string columnName, string whereClause, string columnLabel, string helptext, DbType dataType)
            : base(columnName, columnLabel, dataType)
        {
            this.tableName = tableName;
            this.whereClause = whereClause;
            this.HelpText = helptext;
        }
 
        public string GetInitialValue()
        {
            // The format puts the table in slot 0 and the column in slot 1. The query adds WHERE
            // itself, so whereClause must be a bare condition.
            var query = string.Format("SELECT {1} FROM {0} WHERE {2}", this.tableName, this.ColumnName,
                this.whereClause);
            string result = null;
            using (var rows = QueryLegacy.ExecuteQuery(query))
            {
                // If several rows match, each one overwrites result, so the value of the last row
                // read is kept.
                while (!rows.EOF)
                {
                    result = rows.FieldGetStringByName(this.ColumnName);
                    rows.Skip(1);
                }
            }
            // Blank or whitespace-only text is treated like no value and turned into null.
            if (!string.IsNullOrWhiteSpace(result))
                return result;
            return null;
        }

        public void Persist(string value)
        {
            var query = string.Format("UPDATE {0} SET {1} = ? WHERE {2}", this.tableName, this.ColumnName, this.whereClause);
            // The value is bound to the ? placeholder rather than written into the SQL text.
            var param = new List<object> { this.GetParameterFor(value) };
            QueryLegacy.ExecuteNonQuery(query, param.ToArray());
        }
    }
}
