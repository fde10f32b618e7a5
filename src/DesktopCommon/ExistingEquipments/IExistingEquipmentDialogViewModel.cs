namespace Desktop.Common.ExistingEquipments
{
    /// <summary>The view model of the Existing Equipment dialog (properties and specification tabs).</summary>
    public interface IExistingEquipmentDialogViewModel
    {
    }
}
