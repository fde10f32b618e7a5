/*
 * Tags a wrapped settings column with an item type and adds no behavior of its own.
 */
using Infrastructure.ORM;

namespace Torvoza.Galtenix.Settings.Model
{
    public class ArraySettingsColumn<TItem> : SettingsColumnDecorator where TItem : DbParametricItem
    {
        public ArraySettingsColumn(ISettingsColumn settingsColumn) : base(settingsColumn)
        {
        }
    }
}
