using System;
using System.Collections.Generic;
using Infrastructure.Data;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// A read-only attribute whose value is the result of its own select query (a sub query in
    /// the item's SELECT), read back under its string id.
    /// </summary>
    public class DbSelectAttributeDefinition : DbAttributeDefinition, IAttributeWithQueryParams
    {
        private readonly string selectQuery;

        public DbSelectAttributeDefinition(
            FormattableString labelFormat,
            FormattableString descriptionFormat,
            string selectQuery,
            string selectStringAsId,
            AttributeType attributeType,
            IReadOnlyDictionary<string, object> queryParams)
            : base(selectStringAsId)
        {
            this.selectQuery = selectQuery;
            LabelFormat = labelFormat;
            LabelDescriptionFormat = descriptionFormat;
            AttributeType = attributeType;
            QueryParams = queryParams ?? ParamDictionary.Empty;
            IsReadOnly = true;
        }

        public override string SelectAttrib => "(" + selectQuery + ")";

        public IReadOnlyDictionary<string, object> QueryParams { get; }
    }
}
