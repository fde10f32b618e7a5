/*
 * Turns settings rows into SQL statements against the table described by a SettingsTable mapping.
 * Each persister builds its statement text from the mapping's ordered column list, filtering out
 * column kinds that are stored elsewhere or not written, and adds positional '?' parameters in
 * that same order, converting each string cell through GetParameterFor. Multi-select cells are
 * stored in a separate link table by the many-to-many persisters, which split comma-separated cell
 * text into one statement per value. The project persisters add a fixed project_id condition or
 * value, and PositionNormalizer renumbers a position column so each group runs 1, 2, 3 without
 * gaps.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Torvoza.Galtenix.Library;
using Torvoza.Galtenix.Settings.Model.Persisters;

namespace Torvoza.Galtenix.Settings.Model.Persisters
{
    /// <summary>
    /// Inserts a new row, leaving out multi-select and no-insert columns, and copies key values
    /// returned by the database back into the row.
    /// </summary>
    public class DefaultInsertPersister : IPersister
    {
        /// <summary>
        /// Column positions in this mapping match cell positions in SettingsRow.Values and
        /// OriginalValues; every loop below relies on that to index cells.
        /// </summary>
        private readonly SettingsTable mapping;
        

        public DefaultInsertPersister(SettingsTable mapping)
        {
            this.mapping = mapping;
        }

        public virtual bool Persist(SettingsRow row)
        {
            // Column list and placeholder list use the same filter, so columns A, B
            // (multi-select), C give INSERT INTO t(A,C) VALUES (?,?); Aggregate throws if the
            // filter leaves no column.
            var query = string.Format(@"INSERT INTO {0}({1}) VALUES ({2})", mapping.TableName, mapping.Columns.Where(x => !x.IsA<MultiSelectSettingsColumn>() && !x.IsA<NoInsertSettingsColumn>()).Select(x => x.ColumnName).Aggregate((x1, x2) => x1 + "," + x2), mapping.Columns.Where(x => !x.IsA<MultiSelectSettingsColumn>() && !x.IsA<NoInsertSettingsColumn>()).Select(x => "?").Aggregate((x1, x2) => x1 + "," + x2));
            List<object> parameters = new List<object>();
            // Parameters follow the same filter and order as the statement text so they line up
            // with the placeholders, while i still indexes the full row so skipped columns do not
            // shift the cells read.
            for (var i = 0; i < mapping.Columns.Count(); i++)
            {
                var column = mapping.Columns.ElementAt(i);
                if (!column.IsA<MultiSelectSettingsColumn>() && !column.IsA<NoInsertSettingsColumn>() )
                {
                    // Combo cells hold the displayed label; the parameter is the Data of the first
                    // option whose Label equals it, and First throws if no option matches.
                    if (column.IsA<ComboSettingsColumn>())
                    {
                        var label = row.Values.ElementAt(i);
                        var val = ((SettingsColumnDecorator)column).As<ComboSettingsColumn>().Values.First(v => v.Label == label);
                        parameters.Add(column.GetParameterFor(val.Data));
                    }
                    else
                    {
                        var val = row.Values.ElementAt(i);
                        parameters.Add(column.GetParameterFor(val));
                    }
                }
            }

            // Key columns left out of the insert are requested back through a RETURNING clause, in
            // mapping order.
            var noInsertCols = mapping.Columns.Where(x => x.IsA<NoInsertSettingsColumn>() && x.IsA<KeySettingsColumn>()).ToList();

            if (noInsertCols.Any())
            {
                query = query + " RETURNING " + noInsertCols.Select(x => x.ColumnName).Aggregate((x1, x2) => x1 + "," + x2);
            }

            // Returned fields are read from index 1 upward, one per returned key column, in the
            // same order as the RETURNING list.
            var returnedFieldIndex = 1;
            var result = QueryLegacy.ExecuteQueryParams(query, parameters.ToArray());
            // On a failed query the row is left unchanged and false is returned.
            if (!result.Success)
                return false;

            // Only the first result row is read; the key goes into both current and original
            // values because DefaultUpdatePersister matches rows on the original key values.
            if (!result.EOF)
            {
                for (var i = 0; i < mapping.Columns.Count(); i++)
                {
                    var column = mapping.Columns.ElementAt(i);
                    if (column.IsA<NoInsertSettingsColumn>() && column.IsA<KeySettingsColumn>())
                    {
                        row.Values[i] = result.FieldGetObject(returnedFieldIndex).ToString();
                        row.OriginalValues[i] = result.FieldGetObject(returnedFieldIndex).ToString();
                        returnedFieldIndex++;
                    }
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Updates every non-multi-select column and finds the stored record by the key columns'
    /// original values, so a row whose key was edited still matches.
    /// </summary>
    public class DefaultUpdatePersister : IPersister
    {
        private readonly SettingsTable mapping;

        public DefaultUpdatePersister(SettingsTable mapping)
        {
            this.mapping = mapping;
        }

        public virtual bool Persist(SettingsRow row)
        {
            // Key columns appear in both SET and WHERE: for Id (key) and Name the text is UPDATE t
            // SET Id = ?, Name = ? WHERE Id = ?, which needs three parameters.
            var query = string.Format(@"UPDATE {0} SET {1} WHERE {2}", mapping.TableName, mapping.Columns.Where(x => !x.IsA<MultiSelectSettingsColumn>()).Select(x => x.ColumnName + " = ?").Aggregate((x1, x2) => x1 + ", " + x2), mapping.Columns.Where(x => !x.IsA<MultiSelectSettingsColumn>()).Where(x => x.IsA<KeySettingsColumn>()).Select(x => x.ColumnName + " = ?").Aggregate((x1, x2) => x1 + " AND " + x2));
            List<object> parameters = new List<object>();
            // First pass fills the SET placeholders from current values in column order, mapping
            // combo labels to their stored Data.
            for (var i = 0; i < mapping.Columns.Count(); i++)
            {
                var column = mapping.Columns.ElementAt(i);
                if (!column.IsA<MultiSelectSettingsColumn>())
                {
                    if (column.IsA<ComboSettingsColumn>())
                    {
                        var label = row.Values.ElementAt(i);
                        var val = ((SettingsColumnDecorator)column).As<ComboSettingsColumn>().Values.First(v => v.Label == label);
                        parameters.Add(column.GetParameterFor(val.Data));
                    }
                    else
                    {
                        var val = row.Values.ElementAt(i);
                        parameters.Add(column.GetParameterFor(val));
                    }
                }
            }

            // Second pass appends the WHERE parameters from original values; it must follow the
            // SET pass to match placeholder order.
            for (var i = 0; i < mapping.Columns.Count(); i++)
            {
                var column = mapping.Columns.ElementAt(i);
                if (!column.IsA<MultiSelectSettingsColumn>() && column.IsA<KeySettingsColumn>())
                {
                    var val = row.OriginalValues.ElementAt(i);
                    parameters.Add(column.GetParameterFor(val));
                }
            }

            return QueryLegacy.ExecuteNonQuery(query, parameters.ToArray());
        }
    }

    /// <summary>
    /// Shared setup for persisters that store a multi-select cell as link-table rows, one per
    /// comma-separated value, tied to the owning row's key.
    /// </summary>
    public abstract class BaseManyToManyPersister : IPersister
    {
        /// <summary>
        /// Delimiter between selected values inside one multi-select cell, as in 3,7,9.
        /// </summary>
        protected const char SEPARATOR = ',';
        public abstract bool Persist(SettingsRow row);

        protected BaseManyToManyPersister(SettingsTable mapping, ISettingsColumn key, ISettingsColumn value)
        {
            Mapping = mapping;
            KeyColumn = key;
            // The value column must be a SettingsColumnDecorator; the cast throws
            // InvalidCastException at construction otherwise.
            ValueColumn = ((SettingsColumnDecorator)value).As<MultiSelectSettingsColumn>();
        }

        protected SettingsTable Mapping { get; private set; }
        protected ISettingsColumn KeyColumn { get; private set; }
        protected MultiSelectSettingsColumn ValueColumn { get; private set; }

        /// <summary>
        /// Finds a column's cell by the column's position in Mapping.Columns, so the values must be
        /// in mapping order; a column not found gives index -1 and ElementAt throws.
        /// </summary>
        protected string ExtractFrom(IEnumerable<string> values, ISettingsColumn column)
        {
            var columns = Mapping.Columns.ToList();
            var index = columns.IndexOf(column);

            return values.ElementAt(index);
        }
    }

    /// <summary>
    /// Removes one link-table row for each value in the row's original multi-select cell.
    /// </summary>
    public class ManyToManyDeletePersister : BaseManyToManyPersister
    {
        public ManyToManyDeletePersister(SettingsTable mapping, ISettingsColumn key, ISettingsColumn value)
            : base(mapping, key, value) {}

        public override bool Persist(SettingsRow row)
        {
            // Original values are used because they are what the link table holds; empty entries,
            // such as from 3,,7, are skipped in the loop.
            var deleteValues = ExtractFrom(row.OriginalValues, ValueColumn).Split(SEPARATOR).ToList();
            var key = ExtractFrom(row.OriginalValues, KeyColumn);
            // Without a key nothing can be matched, so no statement runs and success is reported.
            if (string.IsNullOrWhiteSpace(key))
                return true; // should not happen
            
            foreach (var value in deleteValues.Where(x => !string.IsNullOrWhiteSpace(x)))
            {
                // When SelectMappingColumnId is set, that text is placed verbatim as the
                // right-hand side of the value comparison; otherwise a second '?' placeholder is
                // used.
                var query = string.Format(@"DELETE FROM {0} WHERE {1} = ? AND {2} = {3}", ValueColumn.TableName, ValueColumn.KeyColumnName, ValueColumn.ColumnName, string.IsNullOrEmpty(ValueColumn.SelectMappingColumnId) ? "?" : ValueColumn.SelectMappingColumnId);

                var parameters = new List<object> { KeyColumn.GetParameterFor(key), ValueColumn.GetParameterFor(value) };
                // Stops at the first failed delete and returns false; deletes already run in this
                // loop stay in effect.
                if (!QueryLegacy.ExecuteNonQuery(query, parameters.ToArray()))
                    return false;
            }

            return true;
        }
    }

    /// <summary>
    /// Adds one link-table row per non-blank value in the row's current multi-select cell, keyed by
    /// the current key value.
    /// </summary>
    public class ManyToManyInsertPersister : BaseManyToManyPersister
    {
        public ManyToManyInsertPersister(SettingsTable mapping, ISettingsColumn key, ISettingsColumn value)
            : base(mapping, key, value) {}

        public override bool Persist(SettingsRow row)
        {
            var insertValues = ExtractFrom(row.Values, ValueColumn).Split(SEPARATOR).ToList();
            var key = ExtractFrom(row.Values, KeyColumn);
            if (string.IsNullOrWhiteSpace(key))
                return true; // should not happen

            foreach (var value in insertValues.Where(x => !string.IsNullOrWhiteSpace(x)))
            {
                string query;
                var parameters = new List<object> { KeyColumn.GetParameterFor(key), ValueColumn.GetParameterFor(value) };

                // With SelectMappingColumnId set, the value column is filled by that SQL
                // expression in a SELECT; otherwise both columns take '?' parameters.
                if (!string.IsNullOrEmpty(ValueColumn.SelectMappingColumnId))
                {
                    query = "INSERT INTO " + ValueColumn.TableName + " (" + ValueColumn.KeyColumnName + ", " + ValueColumn.ColumnName + ") SELECT ?, (" + ValueColumn.SelectMappingColumnId + ");";
                }
                else
                {
                    query = "INSERT INTO " + ValueColumn.TableName + " (" + ValueColumn.KeyColumnName + ", " + ValueColumn.ColumnName + ") VALUES(?, ?)";
                }

                if (!QueryLegacy.ExecuteNonQuery(query, parameters.ToArray()))
                    return false;
            }

            return true;
        }
    }

    public class ManyToManyUpdatePersister : BaseManyToManyPersister
    {
        public ManyToManyUpdatePersister(SettingsTable mapping, ISettingsColumn key, ISettingsColumn value)
            : base(mapping, key, value) {}

        public override bool Persist(SettingsRow row)
        {
            var key = ExtractFrom(row.OriginalValues, KeyColumn);
            var oldValues = ExtractFrom(row.OriginalValues, ValueColumn).Split(SEPARATOR);
            var newValues = ExtractFrom(row.Values, ValueColumn).Split(SEPARATOR);

            var columns = Mapping.Columns.ToList();
            var keyColumnIndex = columns.IndexOf(KeyColumn);
            var valueColumnIndex = columns.IndexOf(ValueColumn);

            // Differences in both directions: old 1,2,3 and new 2,4 give deletions 1,3 and
            // insertions 4, and the unchanged 2 is not touched.
            var listOfDelValues = oldValues.Where(x => !newValues.Contains(x)).ToList();
            var listOfInsValues = newValues.Where(x => !oldValues.Contains(x)).ToList();

            // Lists are joined back into separator form because the delete and insert persisters
            // split the cell text again; an empty list becomes an empty string, which they skip as
            // blank.
            var deleteValues = listOfDelValues.Any() ? listOfDelValues.Aggregate((x1, x2) => x1 + SEPARATOR + x2) : string.Empty;
            var insertValues = listOfInsValues.Any() ? listOfInsValues.Aggregate((x1, x2) => x1 + SEPARATOR + x2) : string.Empty;
            
            //deleting
            var originalValuesToDelete = new List<string>();
            var valuesToDelete = new List<string>();
            // The built row has one cell per position of the real row: the key in the key slot,
            // deletions and insertions in the value slot, and empty strings elsewhere.
            for (var i = 0; i < row.Values.Count(); i++)
            {
                if (i == keyColumnIndex)
                {
                    originalValuesToDelete.Add(key);
                    valuesToDelete.Add(key);
                }
                else if (i == valueColumnIndex)
                {
                    originalValuesToDelete.Add(deleteValues);
                    valuesToDelete.Add(insertValues);
                }
                else
                {
                    originalValuesToDelete.Add(string.Empty);
                    valuesToDelete.Add(string.Empty);
                }
            }

            // Deletions are passed as the starting values and insertions through Edit; the delete
            // persister reads OriginalValues and the insert persister reads Values.
            var editRowForDelete = new SettingsRow(originalValuesToDelete, SettingsRowState.Default);
            editRowForDelete.Edit(valuesToDelete);

            // Deletes run before inserts, the insert runs even when the delete returns false, and
            // the result is true only if both succeed.
            var deleted = new ManyToManyDeletePersister(Mapping, KeyColumn, ValueColumn).Persist(editRowForDelete);
            var inserted = new ManyToManyInsertPersister(Mapping, KeyColumn, ValueColumn).Persist(editRowForDelete);

            return deleted && inserted;
        }
    }


    /// <summary>
    /// Reports success without touching the database.
    /// </summary>
    public class NoopPersister : IPersister
    {
        public bool Persist(SettingsRow row)
        {
            return true;
        }
    }

    public static class PersistenceExtensions
    {
        /// <summary>
        /// An object whose runtime type is exactly ArraySettingsColumn&lt;T&gt;, for any T, gets a
        /// string array split on commas (a,b gives [a, b]); every other column is converted by its
        /// DbType.
        /// </summary>
        public static object GetParameterFor(this ISettingsColumn column, string value)
        {
            if (column.GetType().IsGenericType && column.GetType() == typeof(ArraySettingsColumn<>).MakeGenericType(column.GetType().GenericTypeArguments))
                return value.Split(",");
            return GetParameterFor(column.DataType, value);
        }

        /// <summary>
        /// Null or empty text becomes a null parameter instead of a parse error; non-empty text
        /// that does not parse throws FormatException, and decimal and double parsing follow the
        /// current culture.
        /// </summary>
        private static readonly IDictionary<DbType, Func<string, object>> TransformMap = new Dictionary<DbType, Func<string, object>>
        {
            {DbType.Decimal, x => string.IsNullOrEmpty(x) ? null : decimal.Parse(x)},
            {DbType.Double, x => string.IsNullOrEmpty(x) ? null : double.Parse(x)},
            {DbType.Int32, x => string.IsNullOrEmpty(x) ? null : int.Parse(x)},
            {DbType.Boolean, x => string.IsNullOrEmpty(x) ? null : bool.Parse(x)}
        };
        
        /// <summary>
        /// Types with no map entry, such as strings and dates, pass the text through unchanged,
        /// including null and empty.
        /// </summary>
        private static object GetParameterFor(DbType type, string value)
        {
            Func<string, object> transformFunc = x => value;
            if (TransformMap.ContainsKey(type))
            {
                transformFunc = TransformMap[type];
            }

            return transformFunc(value);
        }
    }

    /// <summary>
    /// Checks whether a position column runs 1, 2, 3 within each group defined by its key columns
    /// and, if not, renumbers it in the order of the current positions.
    /// </summary>
    public class PositionNormalizer
    {
        private readonly SettingsTable mapping;
        private readonly PositionSettingsColumn positionColumn;
        private readonly IEnumerable<ISettingsColumn> keyColumns;
        private readonly string extraWhereCondition;

        public PositionNormalizer(SettingsTable mapping, string extraWhereCondition = null)
        {
            this.mapping = mapping;
            // The mapping must contain a position column, or First throws; only the first one is
            // used.
            positionColumn = ((SettingsColumnDecorator)mapping.Columns.First(x => x.IsA<PositionSettingsColumn>())).As<PositionSettingsColumn>();
            // The table's key columns join the renumbered subselect back to the table; the groups
            // come from the position column's own KeyColumns.
            keyColumns = mapping.Columns.Where(x => x.IsA<KeySettingsColumn>()).ToList();
            this.extraWhereCondition = extraWhereCondition;
        }

        /// <summary>
        /// Joins the mapping's conditions and the extra condition with a space and adds WHERE
        /// unless the text already starts with it: active = 1 with no extra condition gives WHERE
        /// active = 1 followed by a space, and two empty parts give an empty string.
        /// </summary>
        private string WhereConditions
        {
            get
            {
                var whereConditions = mapping.QueryConditions + ' ' + (extraWhereCondition ?? string.Empty);
                if (string.IsNullOrWhiteSpace(whereConditions))
                    return string.Empty;
                return whereConditions.StartsWith("WHERE", StringComparison.Ordinal) ? whereConditions : "WHERE " + whereConditions;
            }
        }

        public bool Normalize()
        {
            // When positions are already sequential nothing is written and true is returned;
            // otherwise the result is that of the UPDATE.
            return !IsNonNormalized() || DoNormalize();
        }

        /// <summary>
        /// Reads rows ordered by position and compares each with a counter that restarts at 1
        /// whenever the concatenated key values change; for one group holding 1, 2, 4, the third
        /// row fails and true is returned.
        /// </summary>
        private bool IsNonNormalized()
        {
            var keyColumnsPrefix = (HasKeyColumns() ? GetKeyColumns() + ", " : string.Empty);
            var result = QueryLegacy.ExecuteQuery("SELECT " + keyColumnsPrefix + positionColumn.ColumnName + ", row_number() OVER(" + GetPartition() + ") as number FROM " + mapping.TableName + " " + WhereConditions + " ORDER BY " + positionColumn.ColumnName);
            var index = 1;
            var previousKeyColumnValue = string.Empty;
            while (!result.EOF)
            {
                // On the first row the previous value is empty and the counter is already 1, so a
                // reset there changes nothing.
                if (HasKeyColumns() && previousKeyColumnValue != GetKeyColumnValue(result))
                {
                    index = 1;
                }

                // A position that differs from the counter marks a gap, a duplicate or a wrong
                // starting number.
                if (result.FieldGetIntByName(positionColumn.ColumnName) != index)
                    return true;

                index++;

                if (HasKeyColumns())
                {
                    previousKeyColumnValue = GetKeyColumnValue(result);
                }

                result.Skip(1);
            }
            return false;
        }

        private string GetPartition()
        {
            var partitionBy = string.Empty;
            if (HasKeyColumns())
            {
                partitionBy = "PARTITION BY " + GetKeyColumns();
            }
            return partitionBy;
        }

        /// <summary>
        /// Builds a group value by joining the row's values for the position column's key columns,
        /// in their declared order.
        /// </summary>
        private string GetKeyColumnValue(IQueryLegacyResult query)
        {
            var value = string.Empty;
            foreach (var keyColumn in positionColumn.KeyColumns)
            {
                value += query.FieldGetStringByName(keyColumn);
            }
            return value;
        }

        private bool HasKeyColumns()
        {
            return positionColumn.KeyColumns.Any();
        }

        private string GetKeyColumns()
        {
            return string.Join(",", positionColumn.KeyColumns);
        }

        /// <summary>
        /// One UPDATE ... FROM sets each position to its row_number within the key group, ordered
        /// by current position, and matches rows on the table key columns, which must not be empty
        /// or Aggregate throws; the filter is repeated outside the subselect with WHERE removed.
        /// Positions 2, 5, 9 in one group become 1, 2, 3.
        /// </summary>
        private bool DoNormalize()
        {
            return QueryLegacy.ExecuteNonQuery("UPDATE " + mapping.TableName + " SET " + positionColumn.ColumnName + " = subselect.rownumber FROM (SELECT " + keyColumns.Select(x => x.ColumnName).Aggregate((s, x) => s + "," + x) + ", row_number() OVER(" + GetPartition() + " ORDER BY " + positionColumn.ColumnName + ") AS rownumber FROM " + mapping.TableName + " " + WhereConditions + ") as subselect WHERE " + keyColumns.Select(x => mapping.TableName + '.' + x.ColumnName + " = subselect." + x.ColumnName).Aggregate((s, x) => s + " AND " + x) + (string.IsNullOrWhiteSpace(WhereConditions) ? string.Empty : " AND  " + WhereConditions.Replace("WHERE", string.Empty)));
        }
    }
    
    /// <summary>
    /// Deletes the row matching the original key values within one project; the project id is
    /// embedded as a quoted literal with single quotes doubled, so ab'c becomes 'ab''c'.
    /// </summary>
    public class ProjectDeletePersister : IPersister
    {
        private readonly SettingsTable mapping;
        private readonly string projectId;

        public ProjectDeletePersister(SettingsTable mapping, string projectId)
        {
            this.mapping = mapping;
            this.projectId = projectId;
        }

        public bool Persist(SettingsRow row)
        {
            var query = string.Format(@"DELETE FROM {0} WHERE {1} AND project_id = '" + (projectId ?? string.Empty).Replace("'", "''") + "'", mapping.TableName, mapping.Columns.Where(x => !x.IsA<MultiSelectSettingsColumn>()).Where(x => x.IsA<KeySettingsColumn>()).Select(x => x.ColumnName + " = ?").Aggregate((x1, x2) => x1 + " AND " + x2));
            List<object> parameters = new List<object>();

            for (var i = 0; i < mapping.Columns.Count(); i++)
            {
                var column = mapping.Columns.ElementAt(i);
                if (!column.IsA<MultiSelectSettingsColumn>() && column.IsA<KeySettingsColumn>())
                {
                    var val = row.OriginalValues.ElementAt(i);
                    parameters.Add(column.GetParameterFor(val));
                }
            }

            return QueryLegacy.ExecuteNonQuery(query, parameters.ToArray());
        }
    }

    /// <summary>
    /// Inserts every non-multi-select column plus project_id as a literal; no-insert columns are
    /// not skipped, combo cells are passed as their text, and no generated keys are read back.
    /// </summary>
    public class ProjectInsertPersister : IPersister
    {
        private SettingsTable mapping;
        private string projectId;

        public ProjectInsertPersister(SettingsTable mapping, string projectId)
        {
            this.mapping = mapping;
            this.projectId = projectId;
        }

        public bool Persist(SettingsRow row)
        {
            var query = string.Format(@"INSERT INTO {0}({1}, project_id) VALUES ({2}, '" + (projectId ?? string.Empty).Replace("'", "''") + "')", mapping.TableName, mapping.Columns.Where(x => !x.IsA<MultiSelectSettingsColumn>()).Select(x => x.ColumnName).Aggregate((x1, x2) => x1 + "," + x2), mapping.Columns.Where(x => !x.IsA<MultiSelectSettingsColumn>()).Select(x => "?").Aggregate((x1, x2) => x1 + "," + x2));
            List<object> parameters = new List<object>();
            for (var i = 0; i < mapping.Columns.Count(); i++)
            {
                var column = mapping.Columns.ElementAt(i);

                if (!column.IsA<MultiSelectSettingsColumn>())
                {
                    var val = row.Values.ElementAt(i);
                    parameters.Add(column.GetParameterFor(val));
                }
            }

            return QueryLegacy.ExecuteNonQuery(query, parameters.ToArray());
        }
    }
    
    /// <summary>
    /// Uses the same SET and WHERE layout as DefaultUpdatePersister, limited to one project, with
    /// combo cells passed as their text.
    /// </summary>
    public class ProjectUpdatePersister : IPersister
    {
        private SettingsTable mapping;
        private string projectId;

        public ProjectUpdatePersister(SettingsTable mapping, string projectId)
        {
            this.mapping = mapping;
            this.projectId = projectId;
        }

        public bool Persist(SettingsRow row)
        {
            var query = string.Format(@"UPDATE {0} SET {1} WHERE {2} AND project_id = '" + (projectId ?? string.Empty).Replace("'", "''") + "'", mapping.TableName, mapping.Columns.Where(x => !x.IsA<MultiSelectSettingsColumn>()).Select(x => x.ColumnName + " = ?").Aggregate((x1, x2) => x1 + ", " + x2), mapping.Columns.Where(x => !x.IsA<MultiSelectSettingsColumn>()).Where(x => x.IsA<KeySettingsColumn>()).Select(x => x.ColumnName + " = ?").Aggregate((x1, x2) => x1 + " AND " + x2));
            List<object> parameters = new List<object>();
            for (var i = 0; i < mapping.Columns.Count(); i++)
            {
                var column = mapping.Columns.ElementAt(i);

                if (!column.IsA<MultiSelectSettingsColumn>())
                {
                    var val = row.Values.ElementAt(i);
                    parameters.Add(column.GetParameterFor(val));
                }
            }

            // Key parameters from original values come after the SET parameters to match
            // placeholder order.
            for (var i = 0; i < mapping.Columns.Count(); i++)
            {
                var column = mapping.Columns.ElementAt(i);
                if (!column.IsA<MultiSelectSettingsColumn>() && column.IsA<KeySettingsColumn>())
                {
                    var val = row.OriginalValues.ElementAt(i);
                    parameters.Add(column.GetParameterFor(val));
                }
            }

            return QueryLegacy.ExecuteNonQuery(query, parameters.ToArray());
        }
    }
}
