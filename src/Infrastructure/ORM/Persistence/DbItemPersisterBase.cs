using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Infrastructure.Data;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Relations;

namespace Infrastructure.ORM.Persistence
{
    /// <summary>
    /// Writes items of one type: a new item is inserted, a changed one updated (only its changed
    /// columns), by its key; attributes the database fills (serial ids, RETURNING attributes) are
    /// read back into the item.
    /// </summary>
    public class DbItemPersisterBase<TItem> : IDbItemPersister<TItem>
        where TItem : DbParametricItem
    {
        private readonly IDbItemMapper<TItem> mapper;
        private readonly ISqlExecuter executer;

        public DbItemPersisterBase(IDbItemMapper<TItem> mapper, ISqlExecuter executer)
        {
            this.mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            this.executer = executer ?? throw new ArgumentNullException(nameof(executer));
        }

        /// <summary>
        /// Inserts or updates the item; true when nothing needed writing or the write succeeded.
        /// </summary>
        public bool Save(TItem item)
        {
            var statement = PrepareSave(item);
            if (statement != null && !(Execute(item, statement) && PersistCustomValues(item, statement)))
                return false;

            return PersistContainedItems(item);
        }

        /// <summary>
        /// Saves the items in one transaction; when one fails, none is kept.
        /// </summary>
        public bool Save(IEnumerable<TItem> items)
        {
            using (var transaction = new TransactionHolder(executer.BeginTransaction()))
            {
                foreach (var item in items.ToList())
                {
                    if (!Save(item))
                        return false;
                }

                transaction.Commit();
                return true;
            }
        }

        public async Task<bool> SaveAsync(TItem item, CancellationToken cancellationToken = default)
        {
            var statement = PrepareSave(item);
            if (statement != null && !(await ExecuteAsync(item, statement, cancellationToken).ConfigureAwait(false) && PersistCustomValues(item, statement)))
                return false;

            foreach (var relation in ContainedItemRelations())
            {
                if (item.TryGetContainedItem(relation, out var contained)
                    && !await relation.PersistValueAsync(contained, item, executer, cancellationToken).ConfigureAwait(false))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deletes the item's row by its key.
        /// </summary>
        public bool Delete(TItem item)
        {
            var statement = PrepareDelete(item);
            return executer.ExecuteNonQuery(statement.Sql, statement.Parameters);
        }

        public Task<bool> DeleteAsync(TItem item, CancellationToken cancellationToken = default)
        {
            var statement = PrepareDelete(item);
            return executer.ExecuteNonQueryAsync(statement.Sql, statement.Parameters, cancellationToken);
        }

        private Statement PrepareSave(TItem item)
        {
            TakeBoundValues(item);

            var valueAttributes = item.Attributes
                .Where(a => a.Definition is DbValueAttributeDefinition && !(a.Definition is IDbExternalFromAttributeDefinition))
                .Where(a => mapper.ValueAttributes.Contains(a.Definition))
                .ToList();
            var returning = mapper.ValueAttributes.OfType<DbValueAttributeDefinition>().Where(d => d.IsReturningAttribute).ToList();
            var custom = item.Attributes.Where(a => a.HasChanged && a.Definition is DbContextSelectAttributeDefinitionWithPersister).ToList();

            return item.IsNew ? PrepareInsert(valueAttributes, returning, custom) : PrepareUpdate(item, valueAttributes, returning, custom);
        }

        private Statement PrepareInsert(List<DbAttribute> valueAttributes, List<DbValueAttributeDefinition> returning, List<DbAttribute> custom)
        {
            var parameters = new ParamDictionary();
            var columns = new List<string>();
            var values = new List<string>();
            var saved = new List<DbAttribute>();

            foreach (var attribute in valueAttributes)
            {
                var definition = (DbValueAttributeDefinition)attribute.Definition;
                if (definition.IsReturningAttribute)
                    continue;

                // Read-only attributes are the database's to fill, except ids and creation times
                // that the program gives.
                if (definition.IsReadOnly && definition.AttributeType.DataType != AttributeDataType.Id && definition.AttributeType.DataType != AttributeDataType.Created)
                    continue;

                if (attribute.Value == null)
                    continue;

                var parameter = ParameterUtils.GetSqlParameter(attribute.Value, definition);
                // A value that becomes NULL (e.g. an empty text) is left to the column's default.
                if (parameter.Value == null && definition.ReplaceEmptyWithNull)
                    continue;

                columns.Add(definition.DbAttribName);
                values.Add(":" + parameter.Key);
                parameters.Add(parameter.Key, parameter.Value);
                saved.Add(attribute);
            }

            var sql = columns.Count == 0
                ? $"INSERT INTO {mapper.RelationName} DEFAULT VALUES"
                : $"INSERT INTO {mapper.RelationName} ({string.Join(", ", columns)}) VALUES ({string.Join(", ", values)})";

            return new Statement(sql + ReturningClause(returning), parameters, saved, returning, custom);
        }

        private Statement PrepareUpdate(TItem item, List<DbAttribute> valueAttributes, List<DbValueAttributeDefinition> returning, List<DbAttribute> custom)
        {
            var parameters = new ParamDictionary();
            var assignments = new List<string>();
            var saved = new List<DbAttribute>();

            foreach (var attribute in valueAttributes.Where(a => a.HasChanged))
            {
                var definition = (DbValueAttributeDefinition)attribute.Definition;
                if (definition.IsReadOnly || definition.IsKey)
                    continue;

                var parameter = ParameterUtils.GetSqlParameter(attribute.Value, definition);
                assignments.Add($"{definition.DbAttribName} = :{parameter.Key}");
                parameters.Add(parameter.Key, parameter.Value);
                saved.Add(attribute);
            }

            if (assignments.Count == 0)
            {
                if (custom.Count == 0)
                    return null;

                return new Statement(null, parameters, saved, new List<DbValueAttributeDefinition>(), custom);
            }

            var sql = $"UPDATE {mapper.RelationName} SET {string.Join(", ", assignments)} WHERE {KeyCondition(item, parameters)}";
            return new Statement(sql + ReturningClause(returning), parameters, saved, returning, custom);
        }

        private Statement PrepareDelete(TItem item)
        {
            var parameters = new ParamDictionary();
            var sql = $"DELETE FROM {mapper.RelationName} WHERE {KeyCondition(item, parameters)}";
            return new Statement(sql, parameters, new List<DbAttribute>(), new List<DbValueAttributeDefinition>(), new List<DbAttribute>());
        }

        /// <summary>
        /// The condition on the item's key columns; without keys every row would match, so that
        /// is refused.
        /// </summary>
        private string KeyCondition(TItem item, ParamDictionary parameters)
        {
            var keys = mapper.GetKeys().OfType<DbValueAttributeDefinition>().ToList();
            if (keys.Count == 0)
                throw new OrmException($"{typeof(TItem).Name} has no key attributes; unable to update or delete.");

            var conditions = new List<string>();
            foreach (var key in keys)
            {
                var parameter = ParameterUtils.GetSqlParameter(item.GetValue(key), key);
                if (parameter.Value == null)
                    throw new OrmException($"{typeof(TItem).Name} has no value for its key {key.StringId}.");

                conditions.Add($"{key.DbAttribName} = :{parameter.Key}");
                parameters.Add(parameter.Key, parameter.Value);
            }

            return string.Join(" AND ", conditions);
        }

        private static string ReturningClause(List<DbValueAttributeDefinition> returning)
        {
            return returning.Count == 0 ? string.Empty : " RETURNING " + string.Join(", ", returning.Select(r => r.ReturningSelectPart));
        }

        /// <summary>
        /// Bound properties and related items into the attribute bag: a bound property's value
        /// becomes its attribute's value, a related item's key its foreign key's value.
        /// </summary>
        private void TakeBoundValues(TItem item)
        {
            foreach (var definition in mapper.ValueAttributes.Where(d => d.PropertyInfo != null && !(d is IDbExternalFromAttributeDefinition)))
            {
                if (!definition.PropertyInfo.DeclaringType.IsInstanceOfType(item))
                    continue;

                // A loaded item read with some attributes only keeps the others as they are.
                if (!item.IsNew && !item.HasAttribute(definition))
                    continue;

                var attribute = item.GetOrCreateAttribute(definition);
                attribute.Value = definition.PropertyInfo.GetValue(item);
            }

            foreach (var relation in mapper.RelatedItemDefinitions.Where(r => r.PropertyInfo != null))
            {
                if (!(relation.PropertyInfo.GetValue(item) is DbParametricItem related))
                    continue;

                var foreignKeys = relation.ForeignKeyDefinitions.ToList();
                for (var i = 0; i < foreignKeys.Count && i < relation.ReferencedKeyDefinitions.Count; i++)
                    item.GetOrCreateAttribute(foreignKeys[i]).Value = related.GetValue(relation.ReferencedKeyDefinitions[i]);
            }
        }

        private bool Execute(TItem item, Statement statement)
        {
            if (statement.Sql == null)
                return true;

            if (statement.Returning.Count == 0)
            {
                if (!executer.ExecuteNonQuery(statement.Sql, statement.Parameters))
                    return false;

                Accept(item, statement);
                return true;
            }

            using (var result = executer.ExecuteQuery(statement.Sql, statement.Parameters))
                return ReadReturning(item, statement, result);
        }

        private async Task<bool> ExecuteAsync(TItem item, Statement statement, CancellationToken cancellationToken)
        {
            if (statement.Sql == null)
                return true;

            if (statement.Returning.Count == 0)
            {
                if (!await executer.ExecuteNonQueryAsync(statement.Sql, statement.Parameters, cancellationToken).ConfigureAwait(false))
                    return false;

                Accept(item, statement);
                return true;
            }

            using (var result = await executer.ExecuteQueryAsync(statement.Sql, statement.Parameters, cancellationToken).ConfigureAwait(false))
                return ReadReturning(item, statement, result);
        }

        /// <summary>
        /// An update or insert that returns no row did not happen (e.g. the row is gone).
        /// </summary>
        private static bool ReadReturning(TItem item, Statement statement, ISqlEnumerableResult result)
        {
            if (!result.Success || result.EOF)
                return false;

            var success = true;
            foreach (var definition in statement.Returning)
            {
                var attribute = item.GetOrCreateAttribute(definition);
                success = attribute.LoadValue(result.FieldGetObjectByName(definition.SelectAs)) && success;
                item.ApplyToBoundProperty(attribute);
            }

            Accept(item, statement);
            return success;
        }

        private static void Accept(TItem item, Statement statement)
        {
            statement.Saved.ForEach(a => a.SetValueIsSaved());
            item.IsNew = false;
        }

        /// <summary>
        /// The rows contained in the item (0..1 rows of other relations, offered as its attributes)
        /// are saved, or deleted when emptied, after the item itself.
        /// </summary>
        private bool PersistContainedItems(TItem item)
        {
            foreach (var relation in ContainedItemRelations())
            {
                if (item.TryGetContainedItem(relation, out var contained) && !relation.PersistValue(contained, item, executer))
                    return false;
            }

            return true;
        }

        private IEnumerable<ISingleInverseRelatedItemDefinition> ContainedItemRelations()
        {
            return mapper.ValueAttributes
                .OfType<WrappedDbAttributeDefinitionProxy>()
                .Select(p => p.RelatedItemDefinition)
                .OfType<ISingleInverseRelatedItemDefinition>()
                .Distinct()
                .ToList();
        }

        private bool PersistCustomValues(TItem item, Statement statement)
        {
            foreach (var attribute in statement.Custom)
            {
                var definition = (DbContextSelectAttributeDefinitionWithPersister)attribute.Definition;
                if (!definition.Persister.PersistValue(item, attribute.Value, executer))
                    return false;

                attribute.SetValueIsSaved();
            }

            return true;
        }

        private sealed class Statement
        {
            public Statement(string sql, ParamDictionary parameters, List<DbAttribute> saved, List<DbValueAttributeDefinition> returning, List<DbAttribute> custom)
            {
                Sql = sql;
                Parameters = parameters;
                Saved = saved;
                Returning = returning;
                Custom = custom;
            }

            public string Sql { get; }

            public ParamDictionary Parameters { get; }

            public List<DbAttribute> Saved { get; }

            public List<DbValueAttributeDefinition> Returning { get; }

            public List<DbAttribute> Custom { get; }
        }
    }
}
