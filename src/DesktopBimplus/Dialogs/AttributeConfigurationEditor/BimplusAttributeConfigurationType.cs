/*
 * Kinds of attribute configuration the editor can open; only rooms.
 */
namespace Desktop.Bimplus.Dialogs.AttributeConfigurationEditor
{
    public enum BimplusAttributeConfigurationType
    {
        Room
    }
}
