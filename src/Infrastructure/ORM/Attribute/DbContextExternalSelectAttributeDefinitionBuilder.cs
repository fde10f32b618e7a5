namespace Infrastructure.ORM.Attribute
{
    using Languages;
    using System;

    /// <summary>
    /// Represents a fluent builder for building a <see cref="DbContextExternalSelectAttributeDefinition"/>
    /// </summary>
    /// <typeparam name="TItem">The type that this definition will apply to</typeparam>
    public class DbContextExternalSelectAttributeDefinitionBuilder<TItem> : AttributeDefinitionBuilderBase<DbContextExternalSelectAttributeDefinition, DbContextExternalSelectAttributeDefinitionBuilder<TItem>>
            , IAttributeDefinitionBuilderFluent<DbContextExternalSelectAttributeDefinitionBuilder<TItem>>
            , IAttributeDefinitionBuilderFluentBasic<DbContextExternalSelectAttributeDefinitionBuilder<TItem>>
    {
        private readonly Func<string, string> queryFunc;
        private readonly string baseRelationAlias;

        private Func<string, string>? fromPartFunc;
        /// <summary>
        /// The label, description and group start as Language.Empty so DoBuild never sees null for
        /// them.
        /// </summary>
        private FormattableString labelFormat;
        private FormattableString descriptionFormat;
        private FormattableString? helpTextFormat;
        private FormattableString? longLabelFormat;
        private FormattableString attributeGroupFormat;
        private bool asReturning;
        private string? publicId;
        private bool asDefaultIncludedInLoad;

        /// <summary>
        /// Creates a new <see cref="DbContextExternalSelectAttributeDefinitionBuilder{TItem}"/>
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder(string stringId, Func<string, string> selectQueryFunc, string baseRelationAlias, bool requiresContextInLabel)
                : this(stringId, selectQueryFunc, baseRelationAlias, fromPartFunc: null)
        {
            // Only this constructor takes the label context flag; the other starts with it false.
            RequiresContextInLabel = requiresContextInLabel;
        }

        /// <summary>
        /// Creates a new <see cref="DbContextExternalSelectAttributeDefinitionBuilder{TItem}"/>
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder(string stringId, Func<string, string> selectQueryFunc, string baseRelationAlias, Func<string, string>? fromPartFunc)
        {
            // The from-part may start null, but AssertBuilder rejects a build until
            // WithFromPartFunc sets one.
            this.StringId = stringId;
            this.baseRelationAlias = baseRelationAlias;
            this.queryFunc = selectQueryFunc;
            this.fromPartFunc = fromPartFunc;
            this.labelFormat = Language.Empty;
            this.descriptionFormat = Language.Empty;
            this.attributeGroupFormat = Language.Empty;
        }

        /// <summary>
        /// Sets how to build up the from-part
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> WithFromPartFunc(Func<string, string>? fromPartFunc)
        {
            Invalidate();
            this.fromPartFunc = fromPartFunc;
            return this;
        }

        /// <summary>
        /// Set the label to use
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> WithLabel(FormattableString labelFormat)
        {
            Invalidate();
            this.labelFormat = labelFormat;
            return this;
        }

        /// <summary>
        /// Sets the public id to use instead of generating one
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> WithPublicId(string publicId)
        {
            Invalidate();
            this.publicId = publicId;
            return this;
        }

        /// <summary>
        /// Sets the description to use
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> WithDescription(FormattableString descriptionFormat)
        {
            Invalidate();
            this.descriptionFormat = descriptionFormat;
            return this;
        }

        /// <summary>
        /// Sets the help text to use
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> WithHelpText(FormattableString? helpTextFormat)
        {
            Invalidate();
            this.helpTextFormat = helpTextFormat;
            return this;
        }

        /// <summary>
        /// Sets the long label to use
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> WithLongLabel(FormattableString? longLabelFormat)
        {
            Invalidate();
            this.longLabelFormat = longLabelFormat;
            return this;
        }

        /// <summary>
        /// Indicates that this should be a returning attribute
        /// </summary>
        /// <returns>this instance</returns>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> AsReturning()
        {
            return this.AsReturning(true);
        }

        /// <summary>
        /// Indicates that this should be a returning attribute
        /// </summary>
        /// <returns>this instance</returns>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> AsReturning(bool isReturning)
        {
            Invalidate();
            this.asReturning = isReturning;
            return this;
        }

        /// <summary>
        /// Indicates that this attribute should be default included when loading instances of type <typeparamref name="TItem"/>
        /// </summary>
        /// <returns>this instance</returns>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> AsDefaultIncludedInLoad()
        {
            return this.AsDefaultIncludedInLoad(true);
        }

        /// <summary>
        /// Indicates whether this attribute should be default included when loading instances of type <typeparamref name="TItem"/>
        /// </summary>
        /// <returns>this instance</returns>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> AsDefaultIncludedInLoad(bool isDefaultIncludedInLoad)
        {
            Invalidate();
            this.asDefaultIncludedInLoad = isDefaultIncludedInLoad;
            return this;
        }

        /// <summary>
        /// Sets the attribute group label to use
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> WithGroupLabel(FormattableString groupLabelFormat)
        {
            Invalidate();
            this.attributeGroupFormat = groupLabelFormat;
            return this;
        }

        /// <summary>
        /// Sets the attribute type to use
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> WithAttributeType(AttributeType at)
        {
            // A foreign key type forces volatile mode, so every later Build calls DoBuild again
            // instead of using the cache.
            if (IsVolatileAttributeType(at))
            {
                SetVolatile();
            }

            Invalidate();
            AttributeType = at;
            return this;
        }

        /// <inheritdoc />
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> WithAttributeType(AttributeDataType unitType)
        {
            Invalidate();
            // The data type alone gets the default storage and settings of AttributeType.
            return WithAttributeType(new AttributeType(unitType));
        }

        /// <summary>
        /// Sets the visibility to use
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> WithVisibility(AttributeTypeVisibility visibility)
        {
            Invalidate();
            Visibility = visibility;
            return this;
        }

        /// <summary>
        /// Sets the number of digits to use
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> SetNumberOfDigits(int numberOfDigits)
        {
            Invalidate();
            NumberOfDigits = numberOfDigits;
            return this;
        }

        /// <summary>
        /// Sets the decimal precision to use
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> SetDecimalPrecision(int decimalPrecision)
        {
            Invalidate();
            DecimalPrecision = decimalPrecision;
            return this;
        }

        /// <summary>
        /// Defines that the label requires context
        /// </summary>
        public DbContextExternalSelectAttributeDefinitionBuilder<TItem> WithRequiresContextInLabel(bool requiresContextInLabel)
        {
            Invalidate();
            RequiresContextInLabel = requiresContextInLabel;
            return this;
        }

        /// <inheritdoc />
        protected override DbContextExternalSelectAttributeDefinition DoBuild()
        {
            // StringId and AttributeType are taken as non-null because AssertBuilder has already
            // checked the type.
            var def = new DbContextExternalSelectAttributeDefinition(this.labelFormat, this.descriptionFormat, this.baseRelationAlias, queryFunc, this.StringId!, this.AttributeType!)
            {
                FromPartFunc = fromPartFunc,
                IsReturningAttribute = this.asReturning,
                HelpTextFormat = this.helpTextFormat ?? this.descriptionFormat,
                AttributeGroupFormat = this.attributeGroupFormat,
                LongLabelFormat = this.longLabelFormat
            };

            def.IsDefaultIncludedInLoad = asDefaultIncludedInLoad;
            // A null or empty public id leaves the generated one in place.
            if (!string.IsNullOrEmpty(this.publicId))
            {
                def.OverridePublicId(this.publicId);
            }

            if (NumberOfDigits != null)
            {
                def.NumberOfDigits = NumberOfDigits.Value;
            }

            // Precision is only touched when a decimal precision was set, and then follows the
            // type, which AssertBuilder has already changed to match.
            if (DecimalPrecision != null && def.Precision != def.AttributeType.DecimalPrecision)
            {
                def.Precision = def.AttributeType.DecimalPrecision;
            }

            // Only turns the flag on; a false value leaves the definition's own default.
            if (RequiresContextInLabel)
            {
                def.RequiresContextInLabel = true;
            }

            return def;
        }

        /// <inheritdoc />
        protected override void AssertBuilder()
        {
            base.AssertBuilder();

            // Checked after the base checks, so a missing type is reported before a missing
            // from-part.
            if (fromPartFunc == null)
            {
                throw new OrmException("Missing from-part builder on DbContextExternalSelectAttributeDefinition." + this.StringId);
            }
        }
    }
}
