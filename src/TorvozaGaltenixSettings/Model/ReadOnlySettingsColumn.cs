/*
 * Marker decorator. WidgetViewModel disables editing for any column that carries it in its chain.
 */
namespace Torvoza.Galtenix.Settings.Model
{
    public class ReadOnlySettingsColumn : SettingsColumnDecorator
    {
        public ReadOnlySettingsColumn(ISettingsColumn settingsColumn) : base(settingsColumn)
        {
        }
    }
}
