/*
 * Opens the Bimplus attribute configuration editor for the given kind.
 */
namespace Desktop.Bimplus.Dialogs.AttributeConfigurationEditor
{
    public interface IBimplusAttributeConfigurationDialogHelper
    {
        void OpenBimplusAttributeConfigurationDialog(BimplusAttributeConfigurationType type);
    }
}
