/*
 * Describes a database table as an ordered list of columns and loads its records as SettingsRow
 * objects. Read selects the plain column names plus one aliased subquery per multi-select column.
 * It then turns each record into cell strings in Columns order: a multi-select cell comes from its
 * alias, a combo cell shows the label whose data matches the stored value, and any other value is
 * turned into text, with arrays joined by commas. Rows are sorted by an explicit order, then by
 * position columns, then by key columns.
 */
using Infrastructure.Data;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Settings.Model.Persisters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torvoza.Galtenix.Settings.Model
{
    public class SettingsTable
    {

        private readonly string queryConditions;
        private readonly string orderConditions;

        public SettingsTable(ISqlExecuter executer, string tableName, IEnumerable<ISettingsColumn> columns, string queryConditions = null, string orderConditions = null)
        {
            Executer = executer;
            TableName = tableName;
            Columns = columns;
            // The condition gets a WHERE prefix when it lacks one, so "active = 1" becomes "WHERE
            // active = 1".
            this.queryConditions = PrepareQueryConditions(queryConditions);
            this.orderConditions = orderConditions;
        }

        public IEnumerable<ISettingsColumn> Columns
        {
            get;
            private set;
        }

        public string TableName
        {
            get;
            private set;
        }

        public ISqlExecuter Executer
        {
            get;
            private set;
        }

        public string QueryConditions
        {
            get { return this.queryConditions; }
        }

        public IEnumerable<SettingsRow> Read()
        {
            var result = new List<SettingsRow>();
            // The index counts only multi-select columns, so the aliases are multiCol_0,
            // multiCol_1 and so on. Each tuple holds the alias, the select fragment and the column
            // instance.
            var multiSelCols = Columns.Where(x => x.IsA<MultiSelectSettingsColumn>())
                .Select((col, index) =>
                    new Tuple<string, string, ISettingsColumn>($"multiCol_{index}",
                        GetSelectPartForMultiSelectColumn(col, TableName, $"multiCol_{index}"), col))
                .ToList();
            // Plain column names come first and subquery fragments after them. Union drops
            // repeated names, and Aggregate throws if no columns are selected.
            var selectedColumns = Columns
                .Where(x => !x.IsA<MultiSelectSettingsColumn>())
                .Select(x => x.ColumnName)
                .Union(multiSelCols.Select(col => col.Item2))
                .Aggregate((x1, x2) => x1 + ", " + x2);
            var query = string.Format("SELECT {0} FROM {1} {2} ORDER BY {3}",
                selectedColumns, TableName, queryConditions, OrderConditions());
            using (var cursor = QueryLegacy.ExecuteQuery(query))
            {
                while (!cursor.EOF)
                {
                    var cells = new List<string>();

                    foreach (var column in this.Columns)
                    {
                        if (column.IsA<MultiSelectSettingsColumn>())
                        {
                            // ReferenceEquals finds the exact column instance, so two multi-select
                            // columns with equal names still map to their own aliases.
                            var colName = multiSelCols.First(c => ReferenceEquals(c.Item3, column)).Item1;
                            var multiSelValsFromRecord = cursor.FieldGetStringByName(colName);
                            cells.Add(multiSelValsFromRecord);
                        }
                        else if (column.IsA<ComboSettingsColumn>())
                        {
                            var key = cursor.FieldGetObjectByName(column.ColumnName).ToString();
                            // The stored value is matched against each choice's Data. When no
                            // choice matches, the cell becomes an empty string.
                            var value = ((SettingsColumnDecorator)column).As<ComboSettingsColumn>().Values.FirstOrDefault(v => v.Data == key);
                            cells.Add(value != null ? value.Label : string.Empty);
                        }
                        else
                        {
                            var value = cursor.FieldGetObjectByName(column.ColumnName);
                            // An array value such as {1, 2, 3} becomes "1,2,3". Other values use
                            // ToString.
                            cells.Add(value.GetType().IsArray ? string.Join(",", ((Array)value).Cast<object>()) : value.ToString());
                        }
                    }

                    result.Add(new SettingsRow(cells));
                    cursor.Skip(1);
                }
            }

            return result;
        }


        private string PrepareQueryConditions(string queryConditions)
        {
            queryConditions = queryConditions ?? string.Empty;
            queryConditions = queryConditions.Trim();

            // The prefix check ignores case, so "where x = 1" is kept as it is.
            if (!string.IsNullOrEmpty(queryConditions) && !queryConditions.StartsWith("WHERE", StringComparison.OrdinalIgnoreCase))
                queryConditions = "WHERE " + queryConditions;
            return queryConditions;
        }

        /// <summary>
        /// An explicit order takes precedence, then position columns, then non-multi-select key
        /// columns. The last Aggregate throws when none of these apply.
        /// </summary>
        private string OrderConditions()
        {
            if (!string.IsNullOrWhiteSpace(this.orderConditions))
                return this.orderConditions;

            if (this.Columns.Any(x => x.IsA<PositionSettingsColumn>()))
            {
                // Position column names are joined with commas, for example "pos" or "group,pos".
                return this.Columns
                       .Where(x => x.IsA<PositionSettingsColumn>())
                       .Select(x => x.ColumnName)
                       .Aggregate((s, x) => s + "," + x);
            }
            return this.Columns
                        .Where(x => !x.IsA<MultiSelectSettingsColumn>())
                        .Where(x => x.IsA<KeySettingsColumn>())
                        .Select(x => x.ColumnName)
                        .Aggregate((x1, x2) => x1 + "," + x2);
        }

        private string GetSelectPartForMultiSelectColumn(ISettingsColumn valueColumn, string relationAlias, string selectAs)
        {
            // The mapping function receives the outer table's name, so its subquery can refer to
            // the row being selected.
            var comboValueCol = ((SettingsColumnDecorator)valueColumn).As<MultiSelectSettingsColumn>();
            return "(" + comboValueCol.GetSelectMappingValuesColumnAsFunc(relationAlias) + ") AS " + selectAs;
        }
    }
}
