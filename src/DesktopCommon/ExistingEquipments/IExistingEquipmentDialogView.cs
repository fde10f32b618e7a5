using Frontend.WPF.View;

namespace Desktop.Common.ExistingEquipments
{
    /// <summary>The Existing Equipment dialog's window.</summary>
    public interface IExistingEquipmentDialogView : IView
    {
    }
}
