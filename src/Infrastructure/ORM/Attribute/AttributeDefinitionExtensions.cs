namespace Infrastructure.ORM.Attribute
{
    public static class AttributeDefinitionExtensions
    {
        /// <summary>
        /// Part of the row's key: a key value attribute, or a proxy of one.
        /// </summary>
        public static bool IsKey(this AttributeDefinition definition)
        {
            return definition is DbValueAttributeDefinition valueDefinition && valueDefinition.IsKey;
        }

        /// <summary>
        /// Bound to a property of the item.
        /// </summary>
        public static bool IsBound(this DbAttributeDefinition definition)
        {
            return definition.PropertyInfo != null;
        }
    }
}
