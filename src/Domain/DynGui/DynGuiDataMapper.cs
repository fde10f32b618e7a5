using Infrastructure;
using Infrastructure.ORM;
using Infrastructure.ORM.MapperBuilders;

namespace Domain.DynGui
{
    /// <summary>
    /// Maps the stored values of DynGui fields: read from one relation (often a view that adds
    /// context) and written to another.
    /// </summary>
    public class DynGuiDataMapper<TData> : DbItemMapper<TData>
        where TData : DynGuiData, new()
    {
        protected DynGuiDataMapper(string readRelationName, string relationName)
            : base(new DynGuiDataMapperBuilder<TData>(relationName, readRelationName))
        {
        }

        protected DynGuiDataMapper(DynGuiDataMapperBuilder<TData> builder)
            : base(builder)
        {
        }
    }

    /// <summary>
    /// The mapper of the values of the DynGui fields of type <typeparamref name="TField"/> (the
    /// field rows that define them).
    /// </summary>
    public class DynGuiDataMapper<TData, TField> : DynGuiDataMapper<TData>
        where TData : DynGuiData<TField>, new()
        where TField : DynGuiField
    {
        protected DynGuiDataMapper(DynGuiDataMapperBuilder<TData> builder)
            : base(builder)
        {
        }
    }

    /// <summary>The key and value columns every *_data relation has.</summary>
    public class DynGuiDataMapperBuilder<TData> : DbItemMapperBuilderBase<TData>
        where TData : DynGuiData, new()
    {
        public DynGuiDataMapperBuilder(string relationName, string readRelationName)
            : base(relationName, readRelationName)
        {
        }

        /// <summary>Values read from and written to the one relation (or only read, from a view).</summary>
        public DynGuiDataMapperBuilder(string relationName)
            : base(relationName)
        {
        }

        public override void Build()
        {
            var key = new AttributeType(AttributeStorageType.String, AttributeDataType.Id);
            Value("flag_no").BindTo(x => x.FlagNo).WithAttributeType(key);
            Value("group_no").BindTo(x => x.GroupNo).WithAttributeType(key);
            Value("group_element_no").BindTo(x => x.GroupElementNo).WithAttributeType(key);
            Value("field_no").BindTo(x => x.FieldNo).WithAttributeType(key);
            Value("text_data").BindTo(x => x.TextValue);
            Value("numeric_data").BindTo(x => x.NumericValue).WithAttributeType(AttributeDataType.Decimal);
            Value("logical_data").BindTo(x => x.LogicValue);
            Value("html_data").BindTo(x => x.HtmlValue);
        }
    }
}
