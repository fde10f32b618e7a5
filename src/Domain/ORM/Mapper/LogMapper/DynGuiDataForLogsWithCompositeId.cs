using Domain.DynGui;

namespace Domain.ORM.Mapper.LogMapper
{
    /// <summary>
    /// A version of the stored value of one DynGui field of one item: the row is told apart by the
    /// item's id together with the field's four numbers (the subclass maps the item's id column).
    /// </summary>
    public class DynGuiDataForLogsWithCompositeId : DynGuiData
    {
    }
}
