using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Property.Mapper;

namespace Domain
{
    /// <summary>
    /// The computed attributes of existing equipment that its mapper reads by query: when and by
    /// whom it was last changed (from its log), and whether its specification differs.
    /// </summary>
    public static class ExistingEquipmentPropertyMapperExtensions
    {
        public const string LastChangedId = "last_changed";
        public const string LastChangedById = "last_changed_by";
        public const string SpecificationStatusId = "specification_status";

        public static AttributeDefinition LastChangedProperty(this IItemPropertyMapper<ExistingEquipment> mapper)
        {
            return mapper.GetPropertyRecursiveById(LastChangedId);
        }

        public static AttributeDefinition LastChangedByProperty(this IItemPropertyMapper<ExistingEquipment> mapper)
        {
            return mapper.GetPropertyRecursiveById(LastChangedById);
        }

        public static AttributeDefinition SpecificationStatusProperty(this IItemPropertyMapper<ExistingEquipment> mapper)
        {
            return mapper.GetPropertyRecursiveById(SpecificationStatusId);
        }
    }
}
