using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Infrastructure.Data
{
    /// <summary>
    /// A statement with named parameters, written fluently:
    /// <c>executer.Query("SELECT name FROM t WHERE id = :id").Arg("id", 3).Read&lt;string&gt;()</c>.
    /// </summary>
    public sealed class SqlQuery
    {
        private readonly ISqlReadExecuter executer;
        private readonly string sql;
        private readonly ParamDictionary parameters = new ParamDictionary();

        internal SqlQuery(ISqlReadExecuter executer, string sql)
        {
            this.executer = executer ?? throw new ArgumentNullException(nameof(executer));
            this.sql = sql;
        }

        /// <summary>
        /// The value of the parameter <c>:name</c>.
        /// </summary>
        public SqlQuery Arg(string name, object value)
        {
            parameters[name] = value;
            return this;
        }

        public bool ExecuteNonQuery() => Writer().ExecuteNonQuery(sql, parameters);

        public ISqlEnumerableResult ExecuteQuery() => Writer().ExecuteQuery(sql, parameters);

        public object ExecuteScalar() => executer.ExecuteScalar(sql, parameters);

        /// <summary>
        /// The rows as values: a tuple type takes the columns in order, any other type the first
        /// column. A failed query gives no rows.
        /// </summary>
        public IEnumerable<T> Read<T>()
        {
            var rows = new List<T>();
            executer.ExecuteToReader(sql, reader =>
            {
                while (reader.Read())
                    rows.Add(ReadRow<T>(reader));
            }, parameters);
            return rows;
        }

        private static T ReadRow<T>(DbDataReader reader)
        {
            var type = typeof(T);
            if (typeof(ITuple).IsAssignableFrom(type) && type.IsGenericType)
            {
                var fieldTypes = type.GetGenericArguments();
                var values = fieldTypes.Select((t, i) => SqlValues.ConvertTo(reader.IsDBNull(i) ? null : reader.GetValue(i), t)).ToArray();
                return (T)Activator.CreateInstance(type, values);
            }

            return (T)SqlValues.ConvertTo(reader.IsDBNull(0) ? null : reader.GetValue(0), type);
        }

        private ISqlExecuter Writer()
        {
            return executer as ISqlExecuter
                   ?? throw new InvalidOperationException("The executer only reads; this statement needs one that writes.");
        }
    }

    public static class SqlQueryExtensions
    {
        public static SqlQuery Query(this ISqlReadExecuter executer, string sql) => new SqlQuery(executer, sql);

        /// <summary>
        /// The current row's value of the column, converted to <typeparamref name="T"/>
        /// (null or the default for a NULL).
        /// </summary>
        public static T Get<T>(this ISqlEnumerableResult result, string columnName)
        {
            return (T)SqlValues.ConvertTo(result.FieldGetObjectByName(columnName), typeof(T));
        }
    }

    internal static class SqlValues
    {
        public static object ConvertTo(object value, Type type)
        {
            if (value == null || value == DBNull.Value)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;

            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return Enum.ToObject(target, value);

            return Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
