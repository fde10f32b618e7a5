using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Domain.DynGui
{
    /// <summary>Maps the flag rows of a DynGui definition; the builder names the table.</summary>
    public abstract class DynGuiFlagMapper<TItem> : DbItemMapper<TItem>
        where TItem : DynGuiFlag, new()
    {
        protected DynGuiFlagMapper(DynGuiFlagMapperBuilder<TItem> builder)
            : base(builder)
        {
        }
    }

    /// <summary>The columns every flag table has; a subclass may add its own after base.Build().</summary>
    public abstract class DynGuiFlagMapperBuilder<TItem> : DbItemMapperBuilderBase<TItem>
        where TItem : DynGuiFlag, new()
    {
        protected DynGuiFlagMapperBuilder(string relationName)
            : base(relationName)
        {
        }

        public override void Build()
        {
            Value("flag_no").BindTo(x => x.FlagNo).WithAttributeType(Key);
            Value("name").BindTo(x => x.Name);
            Value("flag_template").BindTo(x => x.Template);
            Value("flag_position").BindTo(x => x.Position);
        }

        private static AttributeType Key => new AttributeType(AttributeStorageType.String, AttributeDataType.Id);
    }
}
