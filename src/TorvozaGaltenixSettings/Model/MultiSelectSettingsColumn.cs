/*
 * Decorates a combo column with the pieces needed to read several selected values per row: a key
 * column name, a table name, a column id, and a function that turns a table alias into a subquery
 * expression. SettingsTable.Read calls that function to put the subquery into its select list.
 */
using System;

namespace Torvoza.Galtenix.Settings.Model
{
    public class MultiSelectSettingsColumn : SettingsColumnDecorator
    {
        public MultiSelectSettingsColumn(ISettingsColumn settingsColumn, string keyColumnName, string tableName, Func<string, string> selectMappingValuesAs, string selectMappingColumnId)
            : base(settingsColumn)
        {
            // Construction fails unless some layer of the wrapped column is already a
            // ComboSettingsColumn.
            if (!settingsColumn.IsA<ComboSettingsColumn>())
                throw new ApplicationException("Can apply a multiselect only on a combo column");
            this.KeyColumnName = keyColumnName;
            this.TableName = tableName;
            this.GetSelectMappingValuesColumnAsFunc = selectMappingValuesAs;
            this.SelectMappingColumnId = selectMappingColumnId;
        }

        public string KeyColumnName { get; private set; }

        public string TableName { get; private set; }

        public Func<string, string> GetSelectMappingValuesColumnAsFunc { get; private set; }

        public string SelectMappingColumnId { get; private set; }
    }
}
