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
                Value("article_code").BindTo(x => x.Code).WithLabelConstant("LANG_CODE").WithGroupLabelConstant("LANG_GENERAL_MARKS");
                Value("supplier").BindTo(x => x.Supplier).WithLabelConstant("LANG_SUPPLIER").WithGroupLabelConstant("LANG_GENERAL_MARKS");
                Value("purcase_date").BindTo(x => x.PurchaseDate).WithAttributeType(new AttributeType(AttributeDataType.DateTime)).WithLabelConstant("LANG_PURCHASE_DATE").WithGroupLabelConstant("LANG_GENERAL_MARKS");
                Value("different_spec").BindTo(x => x.DifferentSpecificationStatus).WithLabelConstant("LANG_DIFFERENT_SPEC").WithGroupLabelConstant("LANG_GENERAL_MARKS");
                Value("comment").BindTo(x => x.Comment).WithLabelConstant("LANG_COMMENT").WithGroupLabelConstant("LANG_GENERAL_MARKS");
                Value("price").BindTo(x => x.Price).WithLabelConstant("LANG_PRICE").WithGroupLabelConstant("LANG_TENDER_COST_BUDGET");
                Value("transfer_cost").BindTo(x => x.TransferCost).WithLabelConstant("LANG_TRANSFER_COST").WithGroupLabelConstant("LANG_TENDER_COST_BUDGET");
                Value("upgrade_cost").BindTo(x => x.UpgradeCost).WithLabelConstant("LANG_UPGRADE_COST").WithGroupLabelConstant("LANG_TENDER_COST_BUDGET");
                Value("value").BindTo(x => x.Value).WithLabelConstant("LANG_VALUE").WithGroupLabelConstant("LANG_TENDER_COST_BUDGET");
                Value("current_building").BindTo(x => x.CurrentBuilding).WithLabelConstant("LANG_BUILDING").WithGroupLabelConstant("LANG_PRESENT_PLACEMENT");
                Value("current_level_1").BindTo(x => x.CurrentRoomLevel1).WithLabelConstant("LANG_LEVEL_1").WithGroupLabelConstant("LANG_PRESENT_PLACEMENT");
                Value("current_level_2").BindTo(x => x.CurrentRoomLevel2).WithLabelConstant("LANG_LEVEL_2").WithGroupLabelConstant("LANG_PRESENT_PLACEMENT");
                Value("current_room").BindTo(x => x.CurrentRoom).WithLabelConstant("LANG_ROOM").WithGroupLabelConstant("LANG_PRESENT_PLACEMENT");
                BelongsTo<Article>("article_id").BindTo(x => x.Article);
                BelongsTo<Room>("room_id").BindTo(x => x.Room);
                BelongsTo<GaltenixUser>("created_by").BindTo(x => x.CreatedBy).ForeignKeyType(AttributeStorageType.String).AsReadOnly();
                // The last change is the newest entry of the item's log, or its creation when it has none.
                SelectAttribute(ExistingEquipmentPropertyMapperExtensions.LastChangedId, alias =>
                        $"coalesce((SELECT max(l.time) FROM log_existing_article l WHERE l.existing_article = {alias}.id), {alias}.created)")
                    .WithAttributeType(new AttributeType(AttributeDataType.DateTime)).WithLabelConstant("LANG_LAST_CHANGED");
                SelectAttribute(ExistingEquipmentPropertyMapperExtensions.LastChangedById, alias =>
                        $"coalesce((SELECT l.username FROM log_existing_article l WHERE l.existing_article = {alias}.id ORDER BY l.time DESC LIMIT 1), {alias}.created_by)")
                    .WithAttributeType(AttributeType.CreateFromSystemType(typeof(string))).WithLabelConstant("LANG_LAST_CHANGED_BY");
                SelectAttribute(ExistingEquipmentPropertyMapperExtensions.SpecificationStatusId, alias => $"({alias}.different_spec)")
                    .WithAttributeType(new AttributeType(AttributeDataType.Bool)).WithLabelConstant("LANG_SPESIFICATION");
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
