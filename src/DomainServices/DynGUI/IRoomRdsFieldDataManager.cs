namespace Domain.Services.DynGUI
{
    /// <summary>The field data manager of a room's data sheet (the rfp_* DynGui definition).</summary>
    public interface IRoomRdsFieldDataManager : IFieldDataManager
    {
    }
}
