/*
 * A fluent builder for DbValueAttributeDefinition, an attribute mapped to a database column,
 * optionally under a relation alias. The constructor fixes the column and alias and uses the
 * column name as StringId. Each chained method calls the base Invalidate before storing a setting.
 * BindTo ties the attribute to a property of TItem and can infer its type. The DoBuild override
 * assembles the definition from everything collected. Unset labels are Language.Empty, while help
 * text and long label stay null until set.
 */
using Infrastructure.Helpers;
using System;
using System.Linq.Expressions;
using System.Reflection;
using Infrastructure.Extensions;
using Languages;

namespace Infrastructure.ORM.Attribute
{
    public class DbValueAttributeDefinitionBuilder<TItem> : AttributeDefinitionBuilderBase<DbValueAttributeDefinition, DbValueAttributeDefinitionBuilder<TItem>>
        , IAttributeDefinitionBuilderFluent<DbValueAttributeDefinitionBuilder<TItem>>
    {
        private readonly string columnName;
        private readonly string relationAlias;

        private string publicId;
        private System.FormattableString labelFormat;
        private System.FormattableString groupFormat;
        private System.FormattableString descriptionFormat;
        private System.FormattableString helpTextFormat;
        private System.FormattableString longLabelFormat;
        private PropertyInfo propertyInfo;
        private bool isReadOnly = false;
        private bool replaceEmptyWithNull = true;
        private bool isReturningAttribute = false;

        /// <summary>
        /// Without an alias the column is mapped with an empty relation alias.
        /// </summary>
        public DbValueAttributeDefinitionBuilder(string columnName)
            : this(columnName, string.Empty)
        {
        }

        public DbValueAttributeDefinitionBuilder(string columnName, string relationAlias)
        {
            this.columnName = columnName;
            this.relationAlias = relationAlias;
            // StringId defaults to the column name, so two builders on the same column start with
            // the same id.
            this.StringId = this.columnName;

            this.labelFormat = Language.Empty;
            this.groupFormat = Language.Empty;
            this.descriptionFormat = Language.Empty;
            // These repeat the field initializers: writable, empty values replaced with null, not
            // returning, and no bound property.
            this.isReadOnly = false;
            this.replaceEmptyWithNull = true;
            this.isReturningAttribute = false;
            this.propertyInfo = null;
        }

        public DbValueAttributeDefinitionBuilder<TItem> BindTo<TProperty>(Expression<Func<TItem, TProperty>> sourcePropertyLambda)
        {
            Invalidate();
            // The lambda selects a property, such as x => x.Amount, and ReflectionHelper resolves
            // it to that property's PropertyInfo.
            this.propertyInfo = ReflectionHelper.GetPropertyInfo<TItem, TProperty>(sourcePropertyLambda);
            // An explicit attribute type survives only if it was set before BindTo.
            // WithAttributeType called afterwards replaces the inferred type either way.
            if (this.AttributeType == null)
            {
                // Nullable<T> is unwrapped to T, so an int? property yields the same attribute
                // type as int; every other type, generic or not, passes through unchanged.
                var propertyType = this.propertyInfo.PropertyType.IsGenericType &&
                                    this.propertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>)
                                        ? this.propertyInfo.PropertyType.GetGenericArguments()[0]
                                        : this.propertyInfo.PropertyType;

                this.AttributeType = AttributeType.CreateFromSystemType(propertyType);
            }
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> AsReturning()
        {
            Invalidate();
            this.isReturningAttribute = true;
            return this;
        }

        /// <summary>
        /// Turns off replacing empty values with null, which is on by default.
        /// </summary>
        public DbValueAttributeDefinitionBuilder<TItem> NotNullable()
        {
            Invalidate();
            this.replaceEmptyWithNull = false;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> AsReadOnly()
        {
            Invalidate();
            this.isReadOnly = true;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> WithPublicId(string publicId)
        {
            Invalidate();
            this.publicId = publicId;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> WithLabel(System.FormattableString labelFormat)
        {
            Invalidate();
            this.labelFormat = labelFormat;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> WithDescription(System.FormattableString descriptionFormat)
        {
            Invalidate();
            this.descriptionFormat = descriptionFormat;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> WithHelpText(System.FormattableString helpTextFormat)
        {
            Invalidate();
            this.helpTextFormat = helpTextFormat;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> WithLongLabel(System.FormattableString longLabelFormat)
        {
            Invalidate();
            this.longLabelFormat = longLabelFormat;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> WithGroupLabel(System.FormattableString groupLabelFormat)
        {
            Invalidate();
            this.groupFormat = groupLabelFormat;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> WithAttributeType(AttributeType at)
        {
            // The new type is checked before it is stored, and SetVolatile is called only for a
            // volatile type; this method never clears the flag again.
            if (this.IsVolatileAttributeType(at))
            {
                this.SetVolatile();
            }

            Invalidate();
            this.AttributeType = at;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> WithAttributeType(AttributeDataType unitType)
        {
            Invalidate();
            // Wraps the data type and delegates, so the volatility check applies to this overload
            // as well.
            return this.WithAttributeType(new AttributeType(unitType));
        }

        public DbValueAttributeDefinitionBuilder<TItem> SetNumberOfDigits(int numberOfDigits)
        {
            Invalidate();
            this.NumberOfDigits = numberOfDigits;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> SetDecimalPrecision(int decimalPrecision)
        {
            Invalidate();
            this.DecimalPrecision = decimalPrecision;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> WithVisibility(AttributeTypeVisibility visibility)
        {
            Invalidate();
            this.Visibility = visibility;
            return this;
        }

        public DbValueAttributeDefinitionBuilder<TItem> WithRequiresContextInLabel(bool requiresContextInLabel)
        {
            Invalidate();
            this.RequiresContextInLabel = requiresContextInLabel;
            return this;
        }

        protected override DbValueAttributeDefinition DoBuild()
        {
            // Help text falls back to the description when WithHelpText was never called.
            // PropertyInfo stays null unless BindTo was called.
            var a = new DbValueAttributeDefinition(
                this.StringId,
                this.labelFormat,
                this.relationAlias,
                this.columnName,
                this.isReadOnly,
                this.replaceEmptyWithNull,
                this.AttributeType)
            {
                IsReturningAttribute = this.isReturningAttribute,
                LabelDescriptionFormat = this.descriptionFormat,
                HelpTextFormat = this.helpTextFormat ?? this.descriptionFormat,
                AttributeGroupFormat = this.groupFormat,
                LongLabelFormat = this.longLabelFormat,
                PropertyInfo = this.propertyInfo,
            };

            // OverridePublicId is skipped for a null or empty id.
            if (!string.IsNullOrEmpty(this.publicId))
            {
                a.OverridePublicId(this.publicId);
            }

            // NumberOfDigits is copied only when it was set on the builder.
            if (this.NumberOfDigits != null)
            {
                a.NumberOfDigits = this.NumberOfDigits.Value;
            }

            // When a decimal precision was set on the builder, the definition's Precision is made
            // equal to its attribute type's DecimalPrecision.
            if (this.DecimalPrecision != null)
            {
                if (a.Precision != a.AttributeType.DecimalPrecision)
                {
                    a.Precision = a.AttributeType.DecimalPrecision;
                }
            }

            // Only a true flag is copied; otherwise the definition keeps its default.
            if (this.RequiresContextInLabel)
            {
                a.RequiresContextInLabel = true;
            }

            return a;
        }

        /// <summary>
        /// Evaluates the IsVolatile getter and discards the result, so the getter call is the whole
        /// effect.
        /// </summary>
        protected override void AssertShouldBeVolatile()
        {
            var dummy = this.IsVolatile;
        }
    }
}
