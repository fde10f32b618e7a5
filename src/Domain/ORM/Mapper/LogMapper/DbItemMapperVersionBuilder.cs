using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Domain.Services.Logs;
using Infrastructure;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Relations;

namespace Domain.ORM.Mapper.LogMapper
{
    /// <summary>
    /// Reads the versions of the items of one type from the versions table of the item's relation
    /// (&lt;relation&gt;_version: the relation's columns, version_start, version_end and username)
    /// and has an analyzer turn them into log entries.
    /// </summary>
    public class DbItemMapperVersionBuilder<T>
        where T : DbParametricItem
    {
        private const string VersionSuffix = "_version";

        private readonly IDbItemMapper<T> mapper;
        private readonly ISqlExecuter executer;

        public DbItemMapperVersionBuilder(IDbItemMapper<T> mapper, ISqlExecuter executer)
        {
            this.mapper = mapper;
            this.executer = executer;
        }

        /// <summary>The log entries of the versions the filter matches, read with all the item's attributes.</summary>
        public IEnumerable<ILogEntry> GetLogEntries(IVersionRowAnalyzer<T> analyzer, DbFilter filter)
        {
            return GetLogEntriesCustomLoad(analyzer, mapper.ValueAttributes, filter);
        }

        /// <summary>The log entries of the versions the filter matches, read with the given attributes.</summary>
        public IEnumerable<ILogEntry> GetLogEntriesCustomLoad(IVersionRowAnalyzer<T> analyzer, IEnumerable<AttributeDefinition> attributes, DbFilter filter)
        {
            var versionMapper = new VersionTableMapper(mapper);
            var versions = new DbItemBuilder<T>(versionMapper, executer)
                .Filter(filter)
                .WithAttributes(attributes.Concat(new AttributeDefinition[] { versionMapper.VersionStart, versionMapper.VersionEnd, versionMapper.UserName }))
                .SortBy(new[] { new OrderByAttribute(versionMapper.VersionStart, OrderByDirection.Ascending) })
                .Get()
                .Select(item => (IVersionRow<T>)new VersionRow(
                    item,
                    (DateTime)item.GetValue(versionMapper.VersionStart),
                    item.GetValue(versionMapper.VersionEnd) as DateTime? ?? DateTime.MaxValue,
                    item.GetValue(versionMapper.UserName) as string))
                .ToList();

            return analyzer.Analyze(versions).ToList();
        }

        private sealed class VersionRow : IVersionRow<T>
        {
            public VersionRow(T item, DateTime versionStart, DateTime versionEnd, string userName)
            {
                Item = item;
                VersionStart = versionStart;
                VersionEnd = versionEnd;
                UserName = userName ?? string.Empty;
            }

            public T Item { get; }

            public DateTime VersionStart { get; }

            public DateTime VersionEnd { get; }

            public string UserName { get; }

            // 'infinity' is read as DateTime.MaxValue: the version is still the current one.
            public bool IsDeleted => VersionEnd != DateTime.MaxValue;
        }

        /// <summary>The item's mapper, read from the versions table under the relation's own name.</summary>
        private sealed class VersionTableMapper : IDbItemMapper<T>
        {
            private readonly IDbItemMapper<T> inner;

            public VersionTableMapper(IDbItemMapper<T> inner)
            {
                this.inner = inner;
                VersionStart = VersionColumn("version_start", AttributeDataType.DateTime);
                VersionEnd = VersionColumn("version_end", AttributeDataType.DateTime);
                UserName = VersionColumn("username", AttributeDataType.String);
            }

            public DbAttributeDefinition VersionStart { get; }

            public DbAttributeDefinition VersionEnd { get; }

            public DbAttributeDefinition UserName { get; }

            public Type ItemType => inner.ItemType;

            public string RelationName => inner.RelationName;

            public string ReadRelationName => inner.RelationName + VersionSuffix;

            public IEnumerable<DbAttributeDefinition> ValueAttributes => inner.ValueAttributes;

            public IEnumerable<DbAttributeDefinition> DefaultAttributes => inner.DefaultAttributes;

            public IEnumerable<AttributeDefinition> AllAttributes => inner.AllAttributes;

            public IEnumerable<IRelatedItemDefinition> RelatedItemDefinitions => inner.RelatedItemDefinitions;

            public IEnumerable<IHasManyDefinition> HasManyDefinitions => Enumerable.Empty<IHasManyDefinition>();

            public DbFilter DefaultFilter => inner.DefaultFilter;

            public IEnumerable<DbAttributeDefinition> GetKeys() => inner.GetKeys();

            public AttributeDefinition GetAttributeDefinition(string stringId) => inner.GetAttributeDefinition(stringId);

            public DbAttributeDefinition GetPropertyByName(string propertyName) => inner.GetPropertyByName(propertyName);

            public DbAttributeDefinition GetProperty<TProperty>(Expression<Func<T, TProperty>> property) => inner.GetProperty(property);

            public DbAttributeDefinition GetPropertyPath<TProperty>(Expression<Func<T, TProperty>> property) => inner.GetPropertyPath(property);

            public IRelatedItemDefinition GetRelation<TProperty>(Expression<Func<T, TProperty>> property) => inner.GetRelation(property);

            public DbAttributeDefinition CloneValueAttribute(DbAttributeDefinition definition) => inner.CloneValueAttribute(definition);

            public T CreateItem() => inner.CreateItem();

            DbParametricItem IDbItemMapper.CreateItem() => CreateItem();

            private DbAttributeDefinition VersionColumn(string column, AttributeDataType type)
            {
                return new DbValueAttributeDefinition($"{column}", RelationName, column, true, false, new AttributeType(type));
            }
        }
    }
}
