using Domain.DynGui;

namespace Domain.ORM.Mapper.LogMapper
{
    /// <summary>
    /// Maps the DynGui values of a *_data table whose rows are keyed by the item's id and the
    /// field's four numbers (no field id column), for reading their versions.
    /// </summary>
    public abstract class DynGuiDataMapperForVersionLogsWithoutFieldId<TData> : DynGuiDataMapper<TData>
        where TData : DynGuiDataForLogsWithCompositeId, new()
    {
        protected DynGuiDataMapperForVersionLogsWithoutFieldId(DynGuiDataMapperForVersionLogsWithoutFieldIdBuilder builder)
            : base(builder)
        {
        }

        /// <summary>The key and value columns; the subclass adds the item's id column.</summary>
        protected abstract class DynGuiDataMapperForVersionLogsWithoutFieldIdBuilder : DynGuiDataMapperBuilder<TData>
        {
            protected DynGuiDataMapperForVersionLogsWithoutFieldIdBuilder(string relationName)
                : base(relationName)
            {
            }
        }
    }
}
