namespace Infrastructure.ORM.Attribute
{
    using Infrastructure.Helpers;
    using Languages;
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    /// <summary>
    /// Represents a fluent builder for building a <see cref="DbContextSelectAttributeDefinition"/>
    /// </summary>
    /// <typeparam name="TItem">The type that this definition will apply to</typeparam>
    public class DbContextSelectAttributeDefinitionBuilder<TItem> : AttributeDefinitionBuilderBase<DbContextSelectAttributeDefinition, DbContextSelectAttributeDefinitionBuilder<TItem>>
            , IAttributeDefinitionBuilderFluent<DbContextSelectAttributeDefinitionBuilder<TItem>>
            , IAttributeDefinitionBuilderFluentBasic<DbContextSelectAttributeDefinitionBuilder<TItem>>
    {
        private readonly Func<string, string> queryFunc;
        private readonly string baseRelationAlias;

        private PropertyInfo? propertyInfo;
        private FormattableString labelFormat;
        private FormattableString descriptionFormat;
        private FormattableString? helpTextFormat;
        private FormattableString? longLabelFormat;
        private FormattableString attributeGroupFormat;
        private bool asReturning;
        private string? publicId;
        private bool asDefaultIncludedInLoad;
        private ICustomPersistenceAttributeDefinition? persister;

        /// <summary>
        /// Creates a new <see cref="DbContextSelectAttributeDefinitionBuilder{TItem}"/>
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder(string stringId, Func<string, string> selectQueryFunc, string baseRelationAlias)
        {
            this.StringId = stringId;
            this.baseRelationAlias = baseRelationAlias;
            this.queryFunc = selectQueryFunc;
            // The label, description and group start as Language.Empty so DoBuild never sees null
            // for them.
            this.labelFormat = Language.Empty;
            this.descriptionFormat = Language.Empty;
            this.attributeGroupFormat = Language.Empty;
        }

        /// <summary>
        /// Sets what property to bind to for this attribute definition.
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> BindTo<TProperty>(Expression<Func<TItem, TProperty>> sourcePropertyLambda)
        {
            Invalidate();
            this.propertyInfo = ReflectionHelper.GetPropertyInfo(sourcePropertyLambda);

            // The type is only inferred from the property when none was set yet; an explicit
            // WithAttributeType before or after this wins.
            if (AttributeType == null)
            {
                var t = this.propertyInfo.PropertyType;
                // Inferring assigns the type directly and skips the volatile check in
                // WithAttributeType.
                AttributeType = Infrastructure.AttributeType.CreateFromSystemType(t);
            }

            return this;
        }

        /// <summary>
        /// Set the label to use
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> WithLabel(FormattableString labelFormat)
        {
            Invalidate();
            this.labelFormat = labelFormat;
            return this;
        }

        /// <summary>
        /// Sets the public id to use instead of generating one
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> WithPublicId(string publicId)
        {
            Invalidate();
            this.publicId = publicId;
            return this;
        }

        /// <summary>
        /// Sets the description to use
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> WithDescription(FormattableString descriptionFormat)
        {
            Invalidate();
            this.descriptionFormat = descriptionFormat;
            return this;
        }

        /// <summary>
        /// Sets the help text to use
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> WithHelpText(FormattableString? helpTextFormat)
        {
            Invalidate();
            this.helpTextFormat = helpTextFormat;
            return this;
        }

        /// <summary>
        /// Sets the long label to use
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> WithLongLabel(FormattableString? longLabelFormat)
        {
            Invalidate();
            this.longLabelFormat = longLabelFormat;
            return this;
        }

        /// <summary>
        /// Indicates that this should be a returning attribute
        /// </summary>
        /// <returns>this instance</returns>
        public DbContextSelectAttributeDefinitionBuilder<TItem> AsReturning()
        {
            return this.AsReturning(true);
        }

        /// <summary>
        /// Indicates that this should be a returning attribute
        /// </summary>
        /// <returns>this instance</returns>
        public DbContextSelectAttributeDefinitionBuilder<TItem> AsReturning(bool isReturning)
        {
            Invalidate();
            this.asReturning = isReturning;
            return this;
        }

        /// <summary>
        /// Indicates that this attribute should be default included when loading instances of type <typeparamref name="TItem"/>
        /// </summary>
        /// <returns>this instance</returns>
        public DbContextSelectAttributeDefinitionBuilder<TItem> AsDefaultIncludedInLoad()
        {
            return this.AsDefaultIncludedInLoad(true);
        }

        /// <summary>
        /// Indicates whether this attribute should be default included when loading instances of type <typeparamref name="TItem"/>
        /// </summary>
        /// <returns>this instance</returns>
        public DbContextSelectAttributeDefinitionBuilder<TItem> AsDefaultIncludedInLoad(bool isDefaultIncludedInLoad)
        {
            Invalidate();
            this.asDefaultIncludedInLoad = isDefaultIncludedInLoad;
            return this;
        }

        /// <summary>
        /// Sets the attribute group label to use
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> WithGroupLabel(FormattableString groupLabelFormat)
        {
            Invalidate();
            this.attributeGroupFormat = groupLabelFormat;
            return this;
        }

        /// <summary>
        /// Sets the attribute type to use
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> WithAttributeType(AttributeType at)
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
        public DbContextSelectAttributeDefinitionBuilder<TItem> WithAttributeType(AttributeDataType unitType)
        {
            Invalidate();
            // The data type alone gets the default storage and settings of AttributeType.
            return WithAttributeType(new AttributeType(unitType));
        }

        /// <summary>
        /// Sets the visibility to use
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> WithVisibility(AttributeTypeVisibility visibility)
        {
            Invalidate();
            Visibility = visibility;
            return this;
        }

        /// <summary>
        /// Sets the number of digits to use
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> SetNumberOfDigits(int numberOfDigits)
        {
            Invalidate();
            NumberOfDigits = numberOfDigits;
            return this;
        }

        /// <summary>
        /// Sets the decimal precision to use
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> SetDecimalPrecision(int decimalPrecision)
        {
            Invalidate();
            DecimalPrecision = decimalPrecision;
            return this;
        }

        /// <summary>
        /// Defines that the label requires context
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> WithRequiresContextInLabel(bool requiresContextInLabel)
        {
            Invalidate();
            RequiresContextInLabel = requiresContextInLabel;
            return this;
        }

        /// <summary>
        /// Sets the persister to use for this attribute definition
        /// </summary>
        public DbContextSelectAttributeDefinitionBuilder<TItem> WithPersister(ICustomPersistenceAttributeDefinition? valuePersister)
        {
            Invalidate();
            this.persister = valuePersister;
            return this;
        }

        /// <inheritdoc />
        protected override DbContextSelectAttributeDefinition DoBuild()
        {
            DbContextSelectAttributeDefinition def;
            // With a persister, the definition subclass that carries it is built; otherwise the
            // plain definition, with the same settings.
            if (persister != null)
            {
                // propertyInfo stays null when BindTo was never called.
                def = new DbContextSelectAttributeDefinitionWithPersister(this.labelFormat, this.descriptionFormat, this.baseRelationAlias, queryFunc, this.StringId!, this.AttributeType!, this.propertyInfo, persister)
                {
                    IsReturningAttribute = this.asReturning,
                    HelpTextFormat = this.helpTextFormat ?? this.descriptionFormat,
                    AttributeGroupFormat = this.attributeGroupFormat,
                    LongLabelFormat = this.longLabelFormat
                };
            }
            else
            {
                def = new DbContextSelectAttributeDefinition(this.labelFormat, this.descriptionFormat, this.baseRelationAlias, queryFunc, this.StringId!, this.AttributeType!, this.propertyInfo)
                {
                    IsReturningAttribute = this.asReturning,
                    HelpTextFormat = this.helpTextFormat ?? this.descriptionFormat,
                    AttributeGroupFormat = this.attributeGroupFormat,
                    LongLabelFormat = this.longLabelFormat
                };
            }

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
    }
}
