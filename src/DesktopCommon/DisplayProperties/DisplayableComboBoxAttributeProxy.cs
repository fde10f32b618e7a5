using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.Property.Model;

namespace Desktop.Common.DisplayProperties
{
    /// <summary>
    /// Shows an attribute of <typeparamref name="T"/> as a combo box whose options are worked out
    /// from the items being edited (<see cref="GetOptionsFor"/>), each option shown by
    /// <see cref="DisplayMember"/>. Id, group and read-only state are those of the attribute; the
    /// key attribute of a relation stands for the relation, so a chosen option becomes the item's
    /// related item (and its key the key attribute's value).
    /// </summary>
    public abstract class DisplayableComboBoxAttributeProxy<T, TValue> : IDisplayableAttributeDefinition, IRefreshValueOptions
        where T : DbParametricItem
    {
        protected DisplayableComboBoxAttributeProxy(AttributeDefinition definition)
        {
            Definition = AsRelationAttribute(definition);
            Label = definition.Label;
            Options = new List<TValue>();
        }

        public AttributeDefinition Definition { get; }

        public string Id => Definition.StringId;

        public string Label { get; protected set; }

        public string Category => ((IDisplayablePropertyDefinition)Definition).Category;

        public bool IsReadOnly => Definition.IsReadOnly;

        /// <summary>The options of the items last refreshed for.</summary>
        public IList<TValue> Options { get; private set; }

        /// <summary>The binding path of <see cref="DisplayMember"/>, by which the combo box shows an option.</summary>
        public string DisplayMemberPath => MemberPath.Of(DisplayMember);

        protected abstract Expression<Func<TValue, string>> DisplayMember { get; }

        public void RefreshValueOptions(IEnumerable<IParametricItem> forItems)
        {
            Options = GetOptionsFor(forItems.OfType<T>()).ToList();
        }

        protected abstract IEnumerable<TValue> GetOptionsFor(IEnumerable<T> items);

        private static AttributeDefinition AsRelationAttribute(AttributeDefinition definition)
        {
            var relation = DbItemMapperFactory.Instance.Get<T>().RelatedItemDefinitions
                .FirstOrDefault(r => r.ForeignKeyDefinitions.Any(key => Equals(key, definition)));
            return relation == null
                ? definition
                : new DbRelationAttributeDefinition<DbParametricItem>(relation, definition.LabelFormat, definition.AttributeGroupFormat) { IsReadOnly = definition.IsReadOnly };
        }
    }
}
