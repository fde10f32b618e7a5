using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Domain.DynGui
{
    /// <summary>Maps the field rows of a DynGui definition; the builder names the table.</summary>
    public abstract class DynGuiFieldMapper<TItem> : DbItemMapper<TItem>
        where TItem : DynGuiField, new()
    {
        protected DynGuiFieldMapper(DynGuiFieldMapperBuilder<TItem> builder)
            : base(builder)
        {
        }
    }

    /// <summary>The columns every field table has; a subclass may add its own after base.Build().</summary>
    public abstract class DynGuiFieldMapperBuilder<TItem> : DbItemMapperBuilderBase<TItem>
        where TItem : DynGuiField, new()
    {
        protected DynGuiFieldMapperBuilder(string relationName)
            : base(relationName)
        {
        }

        public override void Build()
        {
            Value("flag_no").BindTo(x => x.FlagNo).WithAttributeType(Key);
            Value("group_no").BindTo(x => x.GroupNo).WithAttributeType(Key);
            Value("group_element_no").BindTo(x => x.GroupElementNo).WithAttributeType(Key);
            Value("field_no").BindTo(x => x.FieldNo).WithAttributeType(Key);
            Value("description").BindTo(x => x.Description);
            Value("type").BindTo(x => x.Type);
            Value("field_label").BindTo(x => x.Label);
            Value("field_position").BindTo(x => x.Position);
            Value("read_only").BindTo(x => x.ReadOnly);
            Value("data_enum").BindTo(x => x.DataEnum).WithAttributeType(new AttributeType(AttributeStorageType.VarcharArray, AttributeDataType.StringArray));
            Value("disabled_by").BindTo(x => x.DisabledBy).WithAttributeType(new AttributeType(AttributeStorageType.VarcharArray, AttributeDataType.StringArray));
            Value("guid").BindTo(x => x.Guid);
        }

        private static AttributeType Key => new AttributeType(AttributeStorageType.String, AttributeDataType.Id);
    }
}
