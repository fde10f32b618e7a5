using System;
using System.Globalization;
using System.Reflection;
using Infrastructure.Data;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;

namespace Integration.Concepts.Import
{
    /// <summary>
    /// What the import attribute factories of several item types share: a relation imports the
    /// id of the related item, looked up through the related type's reader when the value is
    /// converted; another writable attribute imports the value converted to its type; a read-only
    /// one imports nothing.
    /// </summary>
    public class ImportAttributeUtils
    {
        private readonly IDbItemBuilderFactory builderFactory;

        public ImportAttributeUtils(ISqlExecuter sqlExecuter, IDbItemBuilderFactory builderFactory)
        {
            this.builderFactory = builderFactory;
        }

        public IImportAttribute GetImportAttribute<TItem>(AttributeDefinition definition)
            where TItem : DbParametricItem
        {
            if (definition == null || definition.IsReadOnly)
            {
                return null;
            }

            var type = definition.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(DbRelationAttributeDefinition<>))
            {
                var relatedType = type.GetGenericArguments()[0];
                return (IImportAttribute)Activator.CreateInstance(
                    typeof(RelationByIdImportAttribute<>).MakeGenericType(relatedType),
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                    null,
                    new object[] { definition, builderFactory.Get(relatedType), null, null },
                    CultureInfo.InvariantCulture);
            }

            return new SimpleImportAttributeProvider<TItem>().GetImportAttribute(definition);
        }
    }
}
