using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Domain.DynGui
{
    /// <summary>Maps the group rows of a DynGui definition; the builder names the table.</summary>
    public abstract class DynGuiGroupMapper<TItem> : DbItemMapper<TItem>
        where TItem : DynGuiGroup, new()
    {
        protected DynGuiGroupMapper(DynGuiGroupMapperBuilder<TItem> builder)
            : base(builder)
        {
        }
    }

    /// <summary>The columns every group table has; a subclass may add its own after base.Build().</summary>
    public abstract class DynGuiGroupMapperBuilder<TItem> : DbItemMapperBuilderBase<TItem>
        where TItem : DynGuiGroup, new()
    {
        protected DynGuiGroupMapperBuilder(string relationName)
            : base(relationName)
        {
        }

        public override void Build()
        {
            Value("flag_no").BindTo(x => x.FlagNo).WithAttributeType(Key);
            Value("group_no").BindTo(x => x.GroupNo).WithAttributeType(Key);
            Value("group_label").BindTo(x => x.Label);
            Value("group_help_text").BindTo(x => x.HelpText);
            Value("pos_row").BindTo(x => x.RowPosition);
            Value("pos_column").BindTo(x => x.ColumnPosition);
            Value("frame").BindTo(x => x.IsFramed);
            Value("group_template").BindTo(x => x.Template);
        }

        private static AttributeType Key => new AttributeType(AttributeStorageType.String, AttributeDataType.Id);
    }
}
