/*
 * Builds searchable text attribute descriptors for room templates in the same way as for rooms.
 * Four of the template's own string properties (function number, note, name, description) are
 * joined with the extra properties of room template core values and with related room group and
 * classification entry names. Duplicates are then removed. Number and UserRoomNumber are not among
 * the own attributes here.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Internal;
using Infrastructure.ORM.Property;
using Infrastructure.ORM.Property.Mapper;

namespace Torvoza.Galtenix.ViewModel;

public class GetRoomTemplateFilterTextAttributes
{
    public static IEnumerable<IAttributeDescriptor> BuildSearchableAttributes(IItemPropertyMapper<RoomTemplate> mapper)
    {
        ItemPropertyMapperAttributeDescriptorBuilder<RoomTemplate> descriptorBuilder =
            ItemPropertyMapperAttributeDescriptorBuilder.Create(mapper);
        
        AttributeDefinition[] ownAttributes =
        [
            mapper.GetProperty<string>(p => p.RoomFunctionNumber), mapper.GetProperty<string>(p => p.Note),
            mapper.GetProperty<string>(p => p.Name), mapper.GetProperty<string>(p => p.Description)
        ];

        IEnumerable<AttributeDefinition> extraAttributes =
            mapper.GetExtraPropertyDefinitions<RoomTemplateCoreValue>();

        IEnumerable<AttributeDefinition> roomGroupNames =
            mapper.GetExtraRelatedMappers<RoomGroup>().Select(x => x.GetProperty<string>(p => p.Name));

        IEnumerable<AttributeDefinition> classificationEntryNames =
            mapper.GetExtraRelatedMappers<ClassificationEntry>().Select(x => x.GetProperty<string>(p => p.Name));

        IEnumerable<AttributeDefinition> allAttributes =
            ownAttributes.Union(extraAttributes).Union(roomGroupNames).Union(classificationEntryNames);

        // Descriptors are created lazily, so every enumeration of the returned sequence calls the
        // builder again.
        return allAttributes.Select(a => descriptorBuilder.GetAttributeDescriptorForAttributeDefinition(a));
    }
}
