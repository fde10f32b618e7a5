/*
 * A fluent builder for DbSelectAttributeDefinition, an attribute backed by a select query and its
 * parameters. The constructor fixes the query and the id. Every With* method and AsReturning calls
 * the base Invalidate before storing a setting, then returns the builder so calls can chain. The
 * DoBuild override turns the collected settings into the definition. Because the builder
 * implements IAttributeDefinitionBuilderFluent for its own type, the shared extension methods work
 * on it too.
 */
using Infrastructure.Data;
using Languages;
using System.Collections.Generic;

namespace Infrastructure.ORM.Attribute
{
    public class DbSelectAttributeDefinitionBuilder<TItem> : AttributeDefinitionBuilderBase<DbSelectAttributeDefinition, DbSelectAttributeDefinitionBuilder<TItem>>
        , IAttributeDefinitionBuilderFluent<DbSelectAttributeDefinitionBuilder<TItem>>
    {
        /// <summary>
        /// Set once in the constructor: the query text and the string passed on as
        /// selectStringAsId.
        /// </summary>
        private readonly string selectQuery;
        private readonly string selectAsId;
        private System.FormattableString labelFormat;
        private System.FormattableString descriptionFormat;
        private System.FormattableString helpTextFormat;
        private System.FormattableString longLabelFormat;
        private System.FormattableString attributeGroupFormat;
        private bool asReturning;
        /// <summary>
        /// Null by default; DoBuild applies it only when non-empty.
        /// </summary>
        private string publicId = null;
        /// <summary>
        /// Parameters handed to the definition with the query; they stay ParamDictionary.Empty
        /// unless WithQueryParams replaces them.
        /// </summary>
        private IReadOnlyDictionary<string, object> queryParams = ParamDictionary.Empty;

        /// <summary>
        /// Label, description and group start as Language.Empty. Help text and long label stay null
        /// until set.
        /// </summary>
        public DbSelectAttributeDefinitionBuilder(string stringId, string selectQuery)
        {
            this.selectQuery = selectQuery;
            this.selectAsId = stringId;
            this.labelFormat = Language.Empty;
            this.descriptionFormat = Language.Empty;
            this.attributeGroupFormat = Language.Empty;
        }

        public DbSelectAttributeDefinitionBuilder<TItem> WithLabel(System.FormattableString labelFormat)
        {
            Invalidate();
            this.labelFormat = labelFormat;
            return this;
        }

        public DbSelectAttributeDefinitionBuilder<TItem> WithPublicId(string publicId)
        {
            Invalidate();
            this.publicId = publicId;
            return this;
        }

        public DbSelectAttributeDefinitionBuilder<TItem> WithDescription(System.FormattableString descriptionFormat)
        {
            Invalidate();
            this.descriptionFormat = descriptionFormat;
            return this;
        }

        public DbSelectAttributeDefinitionBuilder<TItem> WithHelpText(System.FormattableString helpTextFormat)
        {
            Invalidate();
            this.helpTextFormat = helpTextFormat;
            return this;
        }

        public DbSelectAttributeDefinitionBuilder<TItem> WithLongLabel(System.FormattableString longLabelFormat)
        {
            Invalidate();
            this.longLabelFormat = longLabelFormat;
            return this;
        }

        public DbSelectAttributeDefinitionBuilder<TItem> AsReturning()
        {
            Invalidate();
            this.asReturning = true;
            return this;
        }

        public DbSelectAttributeDefinitionBuilder<TItem> WithGroupLabel(System.FormattableString groupLabelFormat)
        {
            Invalidate();
            this.attributeGroupFormat = groupLabelFormat;
            return this;
        }

        public DbSelectAttributeDefinitionBuilder<TItem> WithAttributeType(AttributeType at)
        {
            Invalidate();
            this.AttributeType = at;
            return this;
        }

        public DbSelectAttributeDefinitionBuilder<TItem> WithAttributeType(AttributeDataType unitType)
        {
            Invalidate();
            // Wraps the data type in an AttributeType and delegates to the overload above, which
            // calls Invalidate a second time.
            return this.WithAttributeType(new AttributeType(unitType));
        }

        public DbSelectAttributeDefinitionBuilder<TItem> WithVisibility(AttributeTypeVisibility visibility)
        {
            Invalidate();
            this.Visibility = visibility;
            return this;
        }

        public DbSelectAttributeDefinitionBuilder<TItem> WithQueryParams(IReadOnlyDictionary<string, object> queryParams)
        {
            Invalidate();
            this.queryParams = queryParams;
            return this;
        }

        public DbSelectAttributeDefinitionBuilder<TItem> WithRequiresContextInLabel(bool requiresContextInLabel)
        {
            Invalidate();
            this.RequiresContextInLabel = requiresContextInLabel;
            return this;
        }

        protected override DbSelectAttributeDefinition DoBuild()
        {
            // Help text falls back to the description when WithHelpText was never called, so a
            // builder given only a description still produces help text.
            var a = new DbSelectAttributeDefinition(
                labelFormat: this.labelFormat,
                descriptionFormat: this.descriptionFormat,
                selectQuery: this.selectQuery,
                selectStringAsId: this.selectAsId,
                attributeType: this.AttributeType,
                queryParams: this.queryParams)
            {
                IsReturningAttribute = this.asReturning,
                HelpTextFormat = this.helpTextFormat ?? this.descriptionFormat,
                AttributeGroupFormat = this.attributeGroupFormat,
                LongLabelFormat = this.longLabelFormat,
            };
            // OverridePublicId is skipped for a null or empty id.
            if (!string.IsNullOrEmpty(this.publicId)) {
                a.OverridePublicId(this.publicId);
            }
            // Only a true flag is copied; otherwise the definition keeps its default.
            if (this.RequiresContextInLabel) {
                a.RequiresContextInLabel = true;
            }
            return a;
        }
    }
}
