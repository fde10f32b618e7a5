using System;
using System.Collections.Generic;
using System.Reflection;

namespace Infrastructure.ORM.Attribute
{
    /// <summary>
    /// A read-only attribute whose select expression is made for the relation alias it is read
    /// under, e.g. <c>alias =&gt; $"{alias}.first || ' ' || {alias}.last"</c>.
    /// </summary>
    public class DbContextSelectAttributeDefinition : DbAttributeDefinition, IContextDbAttributeDefinition
    {
        private readonly Func<string, string> queryFunc;

        public DbContextSelectAttributeDefinition(
            FormattableString labelFormat,
            FormattableString descriptionFormat,
            string baseRelationAlias,
            Func<string, string> queryFunc,
            string stringId,
            AttributeType attributeType,
            PropertyInfo propertyInfo = null)
            : base(stringId)
        {
            this.queryFunc = queryFunc;
            BaseRelationAlias = baseRelationAlias ?? string.Empty;
            LabelFormat = labelFormat;
            LabelDescriptionFormat = descriptionFormat;
            AttributeType = attributeType;
            PropertyInfo = propertyInfo;
            IsReadOnly = true;
        }

        public string BaseRelationAlias { get; }

        public override string SelectAttrib => GetSelectAttrib(BaseRelationAlias);

        public override string SelectAs => GetSelectAs(BaseRelationAlias);

        public virtual string GetSelectAttrib(string relationAlias) => "(" + queryFunc(relationAlias) + ")";

        public string GetSelectAs(string relationAlias)
        {
            return string.IsNullOrEmpty(relationAlias) ? StringId : relationAlias + "_" + StringId;
        }
    }

    /// <summary>
    /// A context select attribute that the user may change: its value is saved by its persister.
    /// </summary>
    public class DbContextSelectAttributeDefinitionWithPersister : DbContextSelectAttributeDefinition
    {
        public DbContextSelectAttributeDefinitionWithPersister(
            FormattableString labelFormat,
            FormattableString descriptionFormat,
            string baseRelationAlias,
            Func<string, string> queryFunc,
            string stringId,
            AttributeType attributeType,
            PropertyInfo propertyInfo,
            ICustomPersistenceAttributeDefinition persister)
            : base(labelFormat, descriptionFormat, baseRelationAlias, queryFunc, stringId, attributeType, propertyInfo)
        {
            Persister = persister;
            IsReadOnly = false;
        }

        public ICustomPersistenceAttributeDefinition Persister { get; }
    }

    /// <summary>
    /// A context select attribute over another relation, which the query joins in with the
    /// from part that <see cref="FromPartFunc"/> makes for the base alias.
    /// </summary>
    public class DbContextExternalSelectAttributeDefinition : DbContextSelectAttributeDefinition, IDbExternalFromAttributeDefinition
    {
        public DbContextExternalSelectAttributeDefinition(
            FormattableString labelFormat,
            FormattableString descriptionFormat,
            string baseRelationAlias,
            Func<string, string> queryFunc,
            string stringId,
            AttributeType attributeType)
            : base(labelFormat, descriptionFormat, baseRelationAlias, queryFunc, stringId, attributeType)
        {
        }

        public Func<string, string> FromPartFunc { get; set; }

        public string FromPart => FromPartFunc?.Invoke(BaseRelationAlias);

        public IReadOnlyDictionary<string, object> JoinParameters => null;
    }
}
