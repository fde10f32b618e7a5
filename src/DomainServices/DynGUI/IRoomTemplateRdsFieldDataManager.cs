namespace Domain.Services.DynGUI
{
    /// <summary>The field data manager of a room template's (standard room's) data sheet.</summary>
    public interface IRoomTemplateRdsFieldDataManager : IFieldDataManager
    {
    }
}
