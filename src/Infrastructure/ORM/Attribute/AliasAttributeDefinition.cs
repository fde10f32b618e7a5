namespace Infrastructure.ORM.Attribute
{
    using System.Collections.Generic;
    using Infrastructure.Extensions;

    /// <summary>
    /// An alias attribute definition - that's is kept as its own definintion instead of being resolved when building the mapper, as is what normally happens with alias on mapper level.
    /// Because of this, it means that you can have more than one alias to an attribute without paying by diminished query performance (which takes place, when using an alias on the mapper level)
    /// </summary>
    public class AliasAttributeDefinition : AttributeDefinition, IHasDependentDbAttributeDefinitions, IGetValueThroughDefinition, ISetValueThroughDefinition
    {
        /// <summary>
        /// The target is kept, not copied, so reads and writes through the alias reach the target
        /// attribute itself.
        /// </summary>
        private readonly AttributeDefinition definition;

        /// <summary>
        /// Creates a new <see cref="AliasAttributeDefinition"/>
        /// </summary>
        public AliasAttributeDefinition(string aliasStringId, AttributeDefinition definition)
                : base(aliasStringId)
        {
            this.definition = definition;
            // Display and type settings are copied once here; later changes to the target do not
            // reach the alias.
            IsReadOnly = definition.IsReadOnly;
            LabelFormat = definition.LabelFormat;
            LabelDescriptionFormat = definition.LabelDescriptionFormat;
            AttributeGroupFormat = definition.AttributeGroupFormat;
            AttributeType = definition.AttributeType;
            HelpTextFormat = definition.HelpTextFormat;
            LongLabelFormat = definition.LongLabelFormat;
        }

        /// <inheritdoc />
        public IEnumerable<DbAttributeDefinition> DependentDefinitions => this.definition.ToDbAttributes();

        /// <inheritdoc />
        public object? GetValue(DbParametricItem forItem)
        {
            // Goes through the target definition, so the alias never holds a value of its own.
            return forItem.GetValue(this.definition);
        }

        /// <inheritdoc />
        public bool IsLoaded(DbParametricItem forItem)
        {
            // Counts as loaded exactly when the target attribute is loaded on the item.
            return forItem.HasAttribute(this.definition);
        }

        /// <inheritdoc />
        public void SetValue(object value, DbParametricItem forItem)
        {
            forItem.SetValue(this.definition, value);
        }

        /// <inheritdoc />
        public override IEnumerable<DbAttributeDefinition> ToDbAttributes()
        {
            // Gives a copy so callers can change the list without touching the target's
            // attributes.
            return this.DependentDefinitions.CopyList();
        }
    }
}
