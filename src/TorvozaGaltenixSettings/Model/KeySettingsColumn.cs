/*
 * Marks a column as part of the row key and requires a non-blank value for it.
 */
namespace Torvoza.Galtenix.Settings.Model
{
    public class KeySettingsColumn : SettingsColumnDecorator
    {
        public KeySettingsColumn(ISettingsColumn column) : base(column)
        {
            this.ValidateFor(Validations.NotNull());
        }
    }
}
