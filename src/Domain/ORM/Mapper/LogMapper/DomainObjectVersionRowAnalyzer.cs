using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Domain.Services.Logs;
using Infrastructure.Helpers;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Domain.ORM.Mapper.LogMapper
{
    /// <summary>
    /// Compares the versions of an item's row field by field: a version that holds another value
    /// of an analyzed attribute than the one before gives an entry with the attribute's label, the
    /// old and the new value. A related record is compared by the listed fields of the record the
    /// version links to, shown joined with " - ".
    /// </summary>
    public class DomainObjectVersionRowAnalyzer<T> : VersionRowAnalyzer<T>
        where T : DbParametricItem
    {
        private readonly Func<T, int> getId;
        private readonly IItemPropertyMapper<T> propertyMapper;
        private readonly List<DbAttributeDefinition> attributes = new List<DbAttributeDefinition>();
        private readonly List<RelationFields> relations = new List<RelationFields>();
        private string newActionLabel;
        private string deleteActionLabel;

        public DomainObjectVersionRowAnalyzer(Func<T, int> getId, IItemPropertyMapperFactory propertyMapperFactory)
        {
            this.getId = getId;
            propertyMapper = propertyMapperFactory.Get<T>();
        }

        public DomainObjectVersionRowAnalyzer<T> NewActionLabel(string label)
        {
            newActionLabel = label;
            return this;
        }

        public DomainObjectVersionRowAnalyzer<T> DeleteActionLabel(string label)
        {
            deleteActionLabel = label;
            return this;
        }

        public DomainObjectVersionRowAnalyzer<T> AnalyzeRelation<TRelated>(Expression<Func<T, TRelated>> relation,
            params Expression<Func<TRelated, object>>[] fields)
            where TRelated : DbParametricItem, new()
        {
            var relatedMapper = propertyMapper.GetRelatedMapper(relation);
            var foreignKey = DbItemMapperFactory.Instance.Get<T>().GetProperty(relation);
            var label = string.IsNullOrEmpty(foreignKey.Label) ? ReflectionHelper.GetPropertyInfo(relation).Name : foreignKey.Label;
            relations.Add(new RelationFields(label, fields.Select(f => relatedMapper.GetProperty(f)).ToList()));
            return this;
        }

        public DomainObjectVersionRowAnalyzer<T> Analyze(IEnumerable<DbAttributeDefinition> attributeDefinitions)
        {
            attributes.AddRange(attributeDefinitions);
            return this;
        }

        /// <summary>The attributes a version must be read with to be compared.</summary>
        public IEnumerable<AttributeDefinition> GetAllDepenentAttributeDefinitions()
        {
            return attributes.Cast<AttributeDefinition>().Concat(relations.SelectMany(r => r.Fields)).Distinct().ToList();
        }

        protected override object GetRowKey(T item) => getId(item);

        protected override IEnumerable<ILogEntry> Created(IVersionRow<T> first)
        {
            yield return Entry(first.VersionStart, first.UserName, newActionLabel, null, null, null);
        }

        protected override IEnumerable<ILogEntry> Changed(IVersionRow<T> previous, IVersionRow<T> current)
        {
            foreach (var attribute in attributes)
            {
                var oldValue = Format(previous.Item.GetValue(attribute));
                var newValue = Format(current.Item.GetValue(attribute));
                if (oldValue != newValue)
                    yield return Entry(current.VersionStart, current.UserName, EditActionLabel, LabelOf(attribute), oldValue, newValue);
            }

            foreach (var relation in relations)
            {
                var oldValue = relation.Format(previous.Item);
                var newValue = relation.Format(current.Item);
                if (oldValue != newValue)
                    yield return Entry(current.VersionStart, current.UserName, EditActionLabel, relation.Label, oldValue, newValue);
            }
        }

        protected override IEnumerable<ILogEntry> Deleted(IVersionRow<T> last)
        {
            yield return Entry(last.VersionEnd, string.Empty, deleteActionLabel, null, null, null);
        }

        private static string LabelOf(AttributeDefinition attribute)
        {
            return string.IsNullOrEmpty(attribute.Label) ? attribute.StringId : attribute.Label;
        }

        private sealed class RelationFields
        {
            public RelationFields(string label, IReadOnlyList<AttributeDefinition> fields)
            {
                Label = label;
                Fields = fields;
            }

            public string Label { get; }

            public IReadOnlyList<AttributeDefinition> Fields { get; }

            public string Format(T item)
            {
                return string.Join(" - ", Fields.Select(f => VersionRowAnalyzer<T>.Format(item.GetValue(f))).Where(v => v.Length > 0));
            }
        }
    }
}
