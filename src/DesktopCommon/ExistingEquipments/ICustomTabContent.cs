namespace Desktop.Common.ExistingEquipments
{
    /// <summary>
    /// The content of a dialog tab that follows the dialog's focus: selecting its tab moves the
    /// dialog scope's focus to the dialog's item type.
    /// </summary>
    public interface ICustomTabContent
    {
    }
}
