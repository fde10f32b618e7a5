using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Domain.DynGui
{
    /// <summary>Maps the group element rows of a DynGui definition; the builder names the table.</summary>
    public abstract class DynGuiGroupElementMapper<TItem> : DbItemMapper<TItem>
        where TItem : DynGuiGroupElement, new()
    {
        protected DynGuiGroupElementMapper(DynGuiGroupElementMapperBuilder<TItem> builder)
            : base(builder)
        {
        }
    }

    /// <summary>The columns every group element table has; a subclass may add its own after base.Build().</summary>
    public abstract class DynGuiGroupElementMapperBuilder<TItem> : DbItemMapperBuilderBase<TItem>
        where TItem : DynGuiGroupElement, new()
    {
        protected DynGuiGroupElementMapperBuilder(string relationName)
            : base(relationName)
        {
        }

        public override void Build()
        {
            Value("flag_no").BindTo(x => x.FlagNo).WithAttributeType(Key);
            Value("group_no").BindTo(x => x.GroupNo).WithAttributeType(Key);
            Value("group_element_no").BindTo(x => x.GroupElementNo).WithAttributeType(Key);
            Value("group_element_label").BindTo(x => x.Label);
            Value("group_element_help_text").BindTo(x => x.HelpText);
            Value("group_element_template").BindTo(x => x.Template);
            Value("group_element_position").BindTo(x => x.Position);
            Value("label_owner_alignment").BindTo(x => x.OwnerAlignment);
        }

        private static AttributeType Key => new AttributeType(AttributeStorageType.String, AttributeDataType.Id);
    }
}
