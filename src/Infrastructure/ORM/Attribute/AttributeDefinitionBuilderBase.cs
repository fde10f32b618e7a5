namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// The base <see cref="IAttributeDefinitionBuilder{TFluent}"/>
    /// </summary>
    /// <typeparam name="TDefinition">the attribute definition type to build</typeparam>
    /// <typeparam name="TFluent">the fluent type of the builder</typeparam>
    public abstract class AttributeDefinitionBuilderBase<TDefinition, TFluent> : AttributeDefinitionBuilderFluentBasicBase<TDefinition, TFluent>
        where TDefinition : class
        where TFluent : AttributeDefinitionBuilderBase<TDefinition, TFluent>
    {
        /// <summary>
        /// Gets the id of the attribute type to build
        /// </summary>
        internal string? StringId { get; private protected set; }

        /// <summary>
        /// Gets the attribute type to build
        /// </summary>
        internal AttributeType? AttributeType { get; private protected set; }

        /// <summary>
        /// Gets the visibility that the attribute is going to be built with
        /// </summary>
        protected AttributeTypeVisibility? Visibility { get; set; }

        /// <summary>
        /// Gets the number of digits that this attribute is going to be built with
        /// </summary>
        protected int? NumberOfDigits { get; set; }

        /// <summary>
        /// Gets the decimal precision that the attribute is going to be built with
        /// </summary>
        protected int? DecimalPrecision { get; set; }

        /// <summary>
        /// Gets whether the label of this attribute requires context by adding things to the string format
        /// </summary>
        protected bool RequiresContextInLabel { get; set; }

        /// <summary>
        /// Asserts whether the given type should be volatile
        /// </summary>
        protected bool IsVolatileAttributeType(AttributeType attributeType)
        {
            // Only foreign key data types count as volatile; every other data type may keep its
            // cached build.
            switch (attributeType.DataType)
            {
                case AttributeDataType.ForeignKey:
                case AttributeDataType.ForeignKeyId:
                    return true;

                default:
                    return false;
            }
        }

        /// <inheritdoc />
        protected override void AssertBuilder()
        {
            base.AssertBuilder();
            // Runs on every Build, after the base checks, so a missing type fails before DoBuild
            // is reached.
            BuildAndValidateAttributeType();
        }

        /// <inheritdoc />
        protected override void AssertShouldBeVolatile()
        {
        }

        private void BuildAndValidateAttributeType()
        {
            if (AttributeType == null)
            {
                // No type is ever inferred here; it must come from WithAttributeType or, on select
                // builders, BindTo.
                throw new OrmException("No attribute type defined! Must be set explicitly for attribute: '" + StringId + "'");
            }

            // Visibility is applied on top of the type, so it wins whether it was set before or
            // after the type.
            if (Visibility != null)
            {
                // Mutate is applied to the stored type and the result written back, so repeat
                // builds apply it again to the already changed type.
                AttributeType = AttributeType.Mutate(visibility: Visibility.Value);
            }

            if (DecimalPrecision != null)
            {
                AttributeType = AttributeType.Mutate(decimalPrecision: DecimalPrecision.Value);
            }
        }
    }
}
