using System.Collections.Generic;
using System.Linq;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;

namespace Infrastructure.ORM
{
    internal static class DbItemBuilderHelper
    {
        /// <summary>
        /// The definitions with the database attributes they depend on added after them, each once.
        /// </summary>
        public static List<DbAttributeDefinition> GetAttributeDefinitionsIncludingDependentAttributes(IEnumerable<DbAttributeDefinition> definitions)
        {
            var result = new List<DbAttributeDefinition>();
            foreach (var definition in definitions)
            {
                if (definition == null)
                    continue;

                result.AddUnique(definition);
                if (definition is IHasDependentDbAttributeDefinitions dependent)
                    result.AddRangeUnique(GetAttributeDefinitionsIncludingDependentAttributes(dependent.DependentDefinitions));
            }

            return result;
        }

        /// <summary>
        /// The database attributes that hold the values of the given definitions.
        /// </summary>
        public static List<DbAttributeDefinition> ToDbAttributes(IEnumerable<AttributeDefinition> definitions)
        {
            var result = new List<DbAttributeDefinition>();
            foreach (var definition in definitions)
            {
                if (definition is DbAttributeDefinition dbDefinition)
                    result.AddUnique(dbDefinition);
                else if (definition != null)
                    result.AddRangeUnique(definition.ToDbAttributes());
            }

            return GetAttributeDefinitionsIncludingDependentAttributes(result);
        }

        /// <summary>
        /// Keys compare by value whatever their integer type (an int foreign key and a long key).
        /// </summary>
        public static object NormalizeKey(object key)
        {
            switch (key)
            {
                case int i: return (long)i;
                case short s: return (long)s;
                case uint u: return (long)u;
                default: return key;
            }
        }
    }
}
