using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps the equipment list types.</summary>
    public class EquipmentListTypeMapper : DbItemMapper<EquipmentListType>
    {
        public EquipmentListTypeMapper()
            : base(new EquipmentListTypeMapperBuilder())
        {
        }

        private sealed class EquipmentListTypeMapperBuilder : DbItemMapperBuilderBase<EquipmentListType>
        {
            public EquipmentListTypeMapperBuilder()
                : base("equipment_list_type")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME").NotNullable();
                SelectAttribute("responsibilities", alias => $"array(SELECT m.responsibility FROM equipment_list_type_responsibility_map m WHERE m.equipment_list_type_id = {alias}.id ORDER BY m.responsibility)")
                    .BindTo(x => x.Responsibilities)
                    .WithAttributeType(new AttributeType(AttributeStorageType.VarcharArray, AttributeDataType.StringArray));
            }
        }
    }
}
