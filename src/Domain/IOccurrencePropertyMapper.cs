/*
 * Occurrence property mapper that also exposes a context-select property and settings that can be
 * replaced.
 */
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Domain
{
    public interface IOccurrencePropertyMapper : IItemPropertyMapper<Occurrence>
    {
        DbContextSelectAttributeDefinition MemberInNumberOfSystemsProperty { get; }
        IOccurrencePropertyMapperSettings Settings { get; set; }
    }
}
