namespace Domain.Services.DynGUI
{
    /// <summary>The field data manager of a room group's (zone's) data sheet.</summary>
    public interface IRoomGroupRdsFieldDataManager : IFieldDataManager
    {
    }
}
