namespace Ifc.Base
{
    using Ifc.Base.IfcClasses;
    using Npgsql;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Reads and writes an IFC model kept in the PostgreSQL tables of database/schema.sql
    /// (section 008): one table per entity class, ifc_&lt;entity&gt;, inheriting its supertype's
    /// table, and ifc_aggregate for the members of lists.
    /// </summary>
    public class IfcDatabaseCommand : ICommand
    {
        private static readonly Regex EntityName = new Regex("^[A-Za-z][A-Za-z0-9_]*$");

        private readonly string connectionString;

        public IfcDatabaseCommand(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// The table of an entity class: the one its ClassInfo names, else IFC_&lt;entity&gt;.
        /// </summary>
        public static string TableName(string instanceClass)
        {
            if (instanceClass == null || !EntityName.IsMatch(instanceClass))
            {
                throw new ArgumentException($"Not an IFC entity name: '{instanceClass}'", nameof(instanceClass));
            }

            var type = typeof(IfcRoot).Assembly.GetType("Ifc.Base.IfcClasses." + instanceClass, false, true);
            var tableName = type?.GetCustomAttribute<ClassInfoAttribute>()?.TableName ?? "IFC_" + instanceClass;
            return tableName.ToLowerInvariant();
        }

        /// <summary>
        /// attributes and condition are SQL fragments (a column list and a WHERE condition); empty
        /// attributes select every column, for subtypes their own columns too. Rows come in
        /// instance id order.
        /// </summary>
        public DataTable SelectInstances(string instanceClass, string attributes, string condition, bool includeSubTypes, int limit = 0)
        {
            var allColumns = string.IsNullOrWhiteSpace(attributes);
            var sql = "SELECT " + (!allColumns ? "instanceid, type, " + attributes : includeSubTypes ? "instanceid, type" : "*")
                + " FROM " + (includeSubTypes ? string.Empty : "ONLY ") + TableName(instanceClass)
                + (string.IsNullOrWhiteSpace(condition) ? string.Empty : " WHERE " + condition)
                + " ORDER BY instanceid"
                + (limit > 0 ? " LIMIT @limit" : string.Empty);
            using (var connection = this.Open())
            using (var command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddWithValue("limit", limit);
                var table = Fill(command);
                if (!allColumns || !includeSubTypes)
                {
                    return table;
                }

                return FullRows(connection, table.Rows.Cast<DataRow>().Select(r => ((long?)r.Field<long>("instanceid"), r.Field<string>("type"))).ToList());
            }
        }

        public DataTable SelectInstances(string instanceClass)
        {
            return this.SelectInstances(instanceClass, string.Empty, string.Empty, false);
        }

        /// <summary>
        /// The full row of an instance, read from the table of its own class; null for an unknown id.
        /// </summary>
        public DataRow GetInstance(long instanceId)
        {
            using (var connection = this.Open())
            {
                var type = Scalar(connection, "SELECT type FROM ifc_instance WHERE instanceid = @id", instanceId) as string;
                if (type == null)
                {
                    return null;
                }

                using (var command = new NpgsqlCommand("SELECT * FROM ONLY " + TableName(type) + " WHERE instanceid = @id", connection))
                {
                    command.Parameters.AddWithValue("id", instanceId);
                    var table = Fill(command);
                    return table.Rows.Count == 0 ? null : table.Rows[0];
                }
            }
        }

        /// <summary>
        /// The members of a list in order. A list of instances gives each member's full row (the
        /// columns of all member classes together); a list of numbers gives one column, value.
        /// </summary>
        public DataTable GetAggregate(long instanceId)
        {
            using (var connection = this.Open())
            {
                var members = new List<(long? memberId, string type)>();
                using (var command = new NpgsqlCommand(
                    "SELECT a.memberid, i.type FROM ifc_aggregate a LEFT JOIN ifc_instance i ON i.instanceid = a.memberid "
                    + "WHERE a.aggregateid = @id ORDER BY a.position", connection))
                {
                    command.Parameters.AddWithValue("id", instanceId);
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            members.Add((reader.IsDBNull(0) ? (long?)null : reader.GetInt64(0), reader.IsDBNull(1) ? null : reader.GetString(1)));
                        }
                    }
                }

                if (!members.Any(m => m.memberId.HasValue))
                {
                    using (var command = new NpgsqlCommand("SELECT value FROM ifc_aggregate WHERE aggregateid = @id ORDER BY position", connection))
                    {
                        command.Parameters.AddWithValue("id", instanceId);
                        return Fill(command);
                    }
                }

                return FullRows(connection, members);
            }
        }

        /// <summary>
        /// The full rows of the given instances in the given order, each read from the table of its
        /// own class. A column that classes hold with different types is of type object.
        /// </summary>
        private static DataTable FullRows(NpgsqlConnection connection, List<(long? memberId, string type)> members)
        {
            var rowsById = new Dictionary<long, DataRow>();
            var tables = new List<DataTable>();
            foreach (var group in members.Where(m => m.memberId.HasValue && m.type != null).GroupBy(m => m.type))
            {
                using (var command = new NpgsqlCommand("SELECT * FROM ONLY " + TableName(group.Key) + " WHERE instanceid = ANY(@ids)", connection))
                {
                    command.Parameters.AddWithValue("ids", group.Select(m => m.memberId.Value).Distinct().ToArray());
                    var table = Fill(command);
                    tables.Add(table);
                    foreach (DataRow row in table.Rows)
                    {
                        rowsById[row.Field<long>("instanceid")] = row;
                    }
                }
            }

            var result = new DataTable();
            foreach (var column in tables.SelectMany(t => t.Columns.Cast<DataColumn>()).GroupBy(c => c.ColumnName))
            {
                var types = column.Select(c => c.DataType).Distinct().ToList();
                result.Columns.Add(column.Key, types.Count == 1 ? types[0] : typeof(object));
            }

            foreach (var member in members)
            {
                if (member.memberId.HasValue && rowsById.TryGetValue(member.memberId.Value, out var source))
                {
                    var row = result.NewRow();
                    foreach (DataColumn column in source.Table.Columns)
                    {
                        row[column.ColumnName] = source[column];
                    }

                    result.Rows.Add(row);
                }
            }

            return result;
        }

        /// <summary>Adds a row for a new instance of the entity class and returns its id.</summary>
        public long InsertInstance(string instanceClass)
        {
            using (var connection = this.Open())
            using (var command = new NpgsqlCommand("INSERT INTO " + TableName(instanceClass) + " (type) VALUES (@type) RETURNING instanceid", connection))
            {
                command.Parameters.AddWithValue("type", instanceClass);
                return (long)command.ExecuteScalar();
            }
        }

        /// <summary>Writes one attribute column of an instance.</summary>
        public void UpdateAttribute(string instanceClass, long instanceId, string key, object value)
        {
            if (!EntityName.IsMatch(key))
            {
                throw new ArgumentException($"Not an attribute name: '{key}'", nameof(key));
            }

            using (var connection = this.Open())
            using (var command = new NpgsqlCommand(
                "UPDATE ONLY " + TableName(instanceClass) + " SET \"" + key.ToLowerInvariant() + "\" = @value WHERE instanceid = @id", connection))
            {
                command.Parameters.AddWithValue("value", ToDatabaseValue(value));
                command.Parameters.AddWithValue("id", instanceId);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>Stores a new list with the given members and returns its id.</summary>
        public long InsertAggregate(IEnumerable members)
        {
            using (var connection = this.Open())
            {
                var aggregateId = (long)Scalar(connection, "SELECT nextval('ifc_id_seq')", 0);
                foreach (var member in members)
                {
                    AppendMember(connection, aggregateId, member);
                }

                return aggregateId;
            }
        }

        /// <summary>Adds a member at the end of a list.</summary>
        public void AppendAggregateMember(long aggregateId, object member)
        {
            using (var connection = this.Open())
            {
                AppendMember(connection, aggregateId, member);
            }
        }

        /// <summary>Removes the first occurrence of a member from a list.</summary>
        public void RemoveAggregateMember(long aggregateId, object member)
        {
            var match = member is IInstance ? "memberid = @member" : "value = @member";
            using (var connection = this.Open())
            using (var command = new NpgsqlCommand(
                "DELETE FROM ifc_aggregate WHERE ctid = (SELECT ctid FROM ifc_aggregate WHERE aggregateid = @id AND " + match
                + " ORDER BY position LIMIT 1)", connection))
            {
                command.Parameters.AddWithValue("id", aggregateId);
                command.Parameters.AddWithValue("member", MemberValue(member));
                command.ExecuteNonQuery();
            }
        }

        private static void AppendMember(NpgsqlConnection connection, long aggregateId, object member)
        {
            var column = member is IInstance ? "memberid" : "value";
            using (var command = new NpgsqlCommand(
                "INSERT INTO ifc_aggregate (aggregateid, position, " + column + ") "
                + "SELECT @id, COALESCE(MAX(position) + 1, 0), @member FROM ifc_aggregate WHERE aggregateid = @id", connection))
            {
                command.Parameters.AddWithValue("id", aggregateId);
                command.Parameters.AddWithValue("member", MemberValue(member));
                command.ExecuteNonQuery();
            }
        }

        private static object MemberValue(object member)
        {
            if (member is IInstance instance)
            {
                return instance.InstanceId;
            }

            var value = ToDatabaseValue(member);
            return value == DBNull.Value ? value : Convert.ToDouble(value);
        }

        /// <summary>
        /// Links become ids, value types their raw value, enumerations their name.
        /// </summary>
        private static object ToDatabaseValue(object value)
        {
            switch (value)
            {
                case null:
                    return DBNull.Value;
                case IInstance instance:
                    return instance.InstanceId;
                case IValueStruct valueStruct:
                    return valueStruct.GetRawValue() ?? DBNull.Value;
                case Enum enumValue:
                    return enumValue.ToString();
                default:
                    return value;
            }
        }

        private static object Scalar(NpgsqlConnection connection, string sql, long id)
        {
            using (var command = new NpgsqlCommand(sql, connection))
            {
                command.Parameters.AddWithValue("id", id);
                return command.ExecuteScalar();
            }
        }

        private static DataTable Fill(NpgsqlCommand command)
        {
            var table = new DataTable();
            using (var reader = command.ExecuteReader())
            {
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                }

                var values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
            }

            return table;
        }

        private NpgsqlConnection Open()
        {
            var connection = new NpgsqlConnection(this.connectionString);
            connection.Open();
            return connection;
        }
    }
}
