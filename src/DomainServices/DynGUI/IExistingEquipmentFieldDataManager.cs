namespace Domain.Services.DynGUI
{
    /// <summary>The field data manager of an existing equipment item's data.</summary>
    public interface IExistingEquipmentFieldDataManager : IFieldDataManager
    {
    }
}
