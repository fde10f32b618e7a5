/*
 * Marker decorator that adds no behavior beyond its type in the decoration chain.
 */
namespace Torvoza.Galtenix.Settings.Model
{
    public class HiddenSettingsColumn : SettingsColumnDecorator
    {
        public HiddenSettingsColumn(ISettingsColumn settingsColumn) : base(settingsColumn)
        {
        }
    }
}
