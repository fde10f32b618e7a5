/*
 * Builds deferred query functions over one table and an optional filter. Each returned Func runs
 * its SQL only when it is invoked, and again on every call. Column yields one column's strings,
 * ComboValues yields label/data pairs, and Max yields the column's maximum as text or "0".
 */
using Infrastructure.Data;
using System;
using System.Collections.Generic;

namespace Torvoza.Galtenix.Settings.Model
{
    public class ConnectionTable
    {
        private readonly string tableName;
        private readonly ISqlExecuter executer;
        private readonly string whereClause;

        public ConnectionTable(ISqlExecuter executer, string tableName, string whereClause = null)
        {
            this.executer = executer;
            this.tableName = tableName;
            // The clause goes straight after the table name, so any non-empty clause must include
            // its own WHERE keyword. Null becomes empty text, so no stray word is formatted into
            // the query.
            this.whereClause = whereClause ?? string.Empty;
        }

        public Func<IEnumerable<string>> Column(string column)
        {
            return () =>
                {
                    var list = new List<string>();
                    // ORDER BY 1 sorts by the first selected expression, which is the requested
                    // column.
                    var query = string.Format("SELECT {0} FROM {1} {2} ORDER BY 1", column, tableName, whereClause);
                    var result = this.executer.ExecuteQuery(query);
                    while (!result.EOF)
                    {
                        list.Add(result.FieldGetStringByName(column));
                        result.Skip(1);
                    }
                    return list;
                };
        }
        public Func<IEnumerable<ComboValue>> ComboValues(string labelColumn, string dataColumn, string orderBy = null)
        {
            return () =>
                {
                    var list = new List<ComboValue>();
                    var query = $"SELECT {labelColumn}, {dataColumn} " +
                                $"FROM {tableName} {whereClause} " +
                                $"ORDER BY {orderBy ?? "1"}";

                    var result = this.executer.ExecuteQuery(query);
                    while (!result.EOF)
                    {
                        // Cells are read by position, the label first and the data second,
                        // matching the SELECT order, and both are turned into strings.
                        list.Add(new ComboValue(result.FieldGetObject(1).ToString(), result.FieldGetObject(2).ToString()));
                        result.Skip(1);
                    }
                    return list;
                };
        }
        public Func<String> Max(string column)
        {
            return () =>
                {
                    var query = string.Format("SELECT MAX({0}) as max_value FROM {1} {2}", column, tableName, whereClause);
                    var result = this.executer.ExecuteQuery(query);
                    // A missing row and a blank maximum both give "0", so callers always get
                    // numeric-looking text.
                    if (!result.EOF)
                    {
                        var value = result.FieldGetStringByName("max_value");
                        if (string.IsNullOrWhiteSpace(value))
                            return "0";
                        return value;
                    }
                    return "0";
                };
        }


    }
}
