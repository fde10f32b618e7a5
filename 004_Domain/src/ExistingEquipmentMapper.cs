using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.MapperBuilders;

namespace Domain
{
    /// <summary>Maps existing equipment (the legacy ExistingArticle's table); the status is kept by its name.</summary>
    public class ExistingEquipmentMapper : DbItemMapper<ExistingEquipment>
    {
        public ExistingEquipmentMapper()
            : base(new ExistingEquipmentMapperBuilder())
        {
        }

        private sealed class ExistingEquipmentMapperBuilder : DbItemMapperBuilderBase<ExistingEquipment>
        {
            public ExistingEquipmentMapperBuilder()
                : base("article_existing_equipment")
            {
            }

            public override void Build()
            {
                SerialId("id").BindTo(x => x.Id);
                Value("article_name").BindTo(x => x.Name).WithLabelConstant("LANG_NAME").WithGroupLabelConstant("LANG_GENERAL_MARKS");
                Value("article_model").BindTo(x => x.Model).WithLabelConstant("LANG_MODEL").WithGroupLabelConstant("LANG_GENERAL_MARKS");
                Value("manufacture").BindTo(x => x.Manufacturer).WithLabelConstant("LANG_MANUFACTURER").WithGroupLabelConstant("LANG_GENERAL_MARKS");
                Value("registration_no").BindTo(x => x.RegistrationNumber).WithLabelConstant("LANG_REG_NO").WithGroupLabelConstant("LANG_GENERAL_MARKS");
                Value("quantity_id").BindTo(x => x.QuantityId);
                BelongsTo<ExistingEquipmentStatus>("status").BindTo(x => x.Status).ForeignKeyType(AttributeStorageType.String);
            }
        }
    }

    /// <summary>Maps the statuses existing equipment may have.</summary>
    public class ExistingEquipmentStatusMapper : DbItemMapper<ExistingEquipmentStatus>
    {
        public ExistingEquipmentStatusMapper()
            : base(new ExistingEquipmentStatusMapperBuilder())
        {
        }

        private sealed class ExistingEquipmentStatusMapperBuilder : DbItemMapperBuilderBase<ExistingEquipmentStatus>
        {
            public ExistingEquipmentStatusMapperBuilder()
                : base("article_existing_equipment_status")
            {
            }

            public override void Build()
            {
                Value("name").BindTo(x => x.Name).WithAttributeType(new AttributeType(AttributeStorageType.String, AttributeDataType.Id)).WithLabelConstant("LANG_STATUS");
            }
        }
    }
}
