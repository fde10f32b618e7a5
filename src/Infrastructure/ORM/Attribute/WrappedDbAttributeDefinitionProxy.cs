using System;
using System.Collections.Generic;
using Infrastructure.ORM.Relations;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// The settings a proxy may change from the definition it stands for.
    /// </summary>
    public sealed class AttributeDefinitionProxyOptions
    {
        public FormattableString LabelFormat { get; set; }

        public FormattableString LongLabelFormat { get; set; }

        public bool IsReadOnly { get; set; }

        public int? Precision { get; set; }

        public int? NumberOfDigits { get; set; }

        public AttributeType AttributeType { get; set; }
    }

    /// <summary>
    /// A database attribute of a related item, read through the relation: the query joins the
    /// related relation in under <see cref="RelationAlias"/> with <see cref="FromPart"/>, and the
    /// value is kept on the related item that the relation holds for the item.
    /// </summary>
    public class WrappedDbAttributeDefinitionProxy : DbAttributeDefinition,
        IDbExternalFromAttributeDefinition, IContextDbAttributeDefinition, IGetValueThroughDefinition, ISetValueThroughDefinition
    {
        public WrappedDbAttributeDefinitionProxy(
            DbAttributeDefinition definition,
            IRelatedItemDefinitionBase relatedItemDefinition,
            string fromPart,
            IReadOnlyDictionary<string, object> joinParameters,
            string customStringId,
            Action<AttributeDefinitionProxyOptions> configure)
            : this(customStringId ?? relatedItemDefinition.RelationAlias + "_" + definition.StringId,
                   definition, relatedItemDefinition, relatedItemDefinition.RelationAlias, fromPart, joinParameters, configure)
        {
        }

        protected WrappedDbAttributeDefinitionProxy(
            string stringId,
            DbAttributeDefinition definition,
            IRelatedItemDefinitionBase relatedItemDefinition,
            string relationAlias,
            string fromPart,
            IReadOnlyDictionary<string, object> joinParameters,
            Action<AttributeDefinitionProxyOptions> configure)
            : base(stringId)
        {
            Definition = definition;
            RelatedItemDefinition = relatedItemDefinition;
            RelationAlias = relationAlias;
            FromPart = fromPart;
            JoinParameters = joinParameters;

            var options = new AttributeDefinitionProxyOptions
            {
                LabelFormat = definition.LabelFormat,
                LongLabelFormat = definition.LongLabelFormat,
                IsReadOnly = definition.IsReadOnly,
                Precision = definition.Precision,
                NumberOfDigits = definition.NumberOfDigits,
                AttributeType = definition.AttributeType,
            };
            configure?.Invoke(options);

            LabelFormat = options.LabelFormat;
            LongLabelFormat = options.LongLabelFormat;
            LabelDescriptionFormat = definition.LabelDescriptionFormat;
            HelpTextFormat = definition.HelpTextFormat;
            AttributeGroupFormat = definition.AttributeGroupFormat;
            IsReadOnly = options.IsReadOnly;
            Precision = options.Precision ?? definition.Precision;
            NumberOfDigits = options.NumberOfDigits ?? definition.NumberOfDigits;
            AttributeType = options.AttributeType;
        }

        /// <summary>The related item's own definition.</summary>
        public DbAttributeDefinition Definition { get; }

        public IRelatedItemDefinitionBase RelatedItemDefinition { get; }

        public string RelationAlias { get; }

        public string FromPart { get; }

        public IReadOnlyDictionary<string, object> JoinParameters { get; }

        public override string SelectAttrib => GetSelectAttrib(RelationAlias);

        public override string SelectAs => GetSelectAs(RelationAlias);

        public string GetSelectAttrib(string relationAlias)
        {
            return Definition is IContextDbAttributeDefinition context ? context.GetSelectAttrib(relationAlias) : Definition.SelectAttrib;
        }

        // Two underscores: with one, a related column could read back under the name of a column of
        // the item itself (relation "offered_article_article" + "no" = the item's "article_no").
        public string GetSelectAs(string relationAlias)
        {
            return relationAlias + "__" + Definition.StringId;
        }

        public object GetValue(DbParametricItem forItem)
        {
            return RelatedItemDefinition.GetRelatedObject(forItem)?.GetValue(Definition);
        }

        public bool IsLoaded(DbParametricItem forItem)
        {
            var related = RelatedItemDefinition.GetRelatedObject(forItem);
            return related != null && related.HasAttribute(Definition);
        }

        public void SetValue(object value, DbParametricItem forItem)
        {
            RelatedItemDefinition.GetOrCreateRelatedObject(forItem).SetValue(Definition, value);
        }

        /// <summary>
        /// Takes a value read under this proxy into the related item.
        /// </summary>
        public void LoadPersistedValueThrough(object value, DbParametricItem forItem)
        {
            var related = RelatedItemDefinition.GetOrCreateRelatedObject(forItem);
            if (related != null)
                Definition.LoadPersistedValue(value, related);
        }
    }

    /// <summary>
    /// The value attribute of an item contained in another (a 0..1 row of another relation),
    /// offered as an attribute of the containing item under its own string id.
    /// </summary>
    public class RelatedDbAttributeDefinitionProxy : WrappedDbAttributeDefinitionProxy
    {
        public RelatedDbAttributeDefinitionProxy(
            string stringId,
            DbAttributeDefinition definition,
            IRelatedItemDefinitionBase relatedItemDefinition,
            string relationAlias,
            string fromPart,
            IReadOnlyDictionary<string, object> joinParameters,
            Action<AttributeDefinitionProxyOptions> configure)
            : base(stringId, definition, relatedItemDefinition, relationAlias, fromPart, joinParameters, configure)
        {
        }
    }
}
