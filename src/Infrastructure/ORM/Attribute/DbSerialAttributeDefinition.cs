/*
 * Defines an Id-typed column attribute that is read-only, marked as returning and does not replace
 * empty values with null. The short constructor uses an empty label and an empty relation alias.
 */
using Languages;

namespace Infrastructure.ORM.Attribute
{
    public class DbSerialAttributeDefinition : DbValueAttributeDefinition
    {
        public DbSerialAttributeDefinition(System.FormattableString labelFormat, string relationAlias, string databaseAttributeName)
            : base(labelFormat, relationAlias, databaseAttributeName, isReadOnly: true, replaceEmptyValueWithNull: false,
                attributeType: new AttributeType(AttributeDataType.Id))
        {
            IsReturningAttribute = true;
        }

        public DbSerialAttributeDefinition(string databaseAttributeName)
            : this(Language.Empty, string.Empty, databaseAttributeName)
        {

        }
    }
}
