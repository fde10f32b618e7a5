/*
 * Collects the room text attributes that a filter can search and turns each one into a descriptor.
 * It joins six of the room's own string properties, the extra properties defined for room core
 * values, and the Name property of every related room group and classification entry mapper into
 * one sequence. Each definition is then mapped through a descriptor builder created from the same
 * mapper.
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

public class GetRoomFilterTextAttributes
{
    public static IEnumerable<IAttributeDescriptor> BuildSearchableAttributes(IItemPropertyMapper<Room> mapper)
    {
        ItemPropertyMapperAttributeDescriptorBuilder<Room> descriptorBuilder =
            ItemPropertyMapperAttributeDescriptorBuilder.Create(mapper);

        AttributeDefinition[] ownAttributes =
        [
            mapper.GetProperty<string>(p => p.RoomFunctionNumber), mapper.GetProperty<string>(p => p.Number),
            mapper.GetProperty<string>(p => p.UserRoomNumber), mapper.GetProperty<string>(p => p.Note),
            mapper.GetProperty<string>(p => p.Name), mapper.GetProperty<string>(p => p.Description)
        ];

        IEnumerable<AttributeDefinition> extraAttributes =
            mapper.GetExtraPropertyDefinitions<RoomCoreValue>();

        IEnumerable<AttributeDefinition> roomGroupNames = mapper
            .GetExtraRelatedMappers<RoomGroup>().Select(x => x.GetProperty<string>(p => p.Name));

        IEnumerable<AttributeDefinition> classificationEntryNames = mapper.GetExtraRelatedMappers<ClassificationEntry>()
            .Select(x => x.GetProperty<string>(p => p.Name));

        // Union removes duplicates by default equality, so a definition reached by two routes
        // yields one descriptor, and the first occurrence keeps its position.
        IEnumerable<AttributeDefinition> allAttributes =
            ownAttributes.Union(extraAttributes).Union(roomGroupNames).Union(classificationEntryNames);

        // The Select is deferred, so descriptors are built only when the caller enumerates the
        // result, and again on each enumeration.
        return allAttributes.Select(a => descriptorBuilder.GetAttributeDescriptorForAttributeDefinition(a));
    }
}
