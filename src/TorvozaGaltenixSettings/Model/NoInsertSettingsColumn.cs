/*
 * Marker decorator that reports Int32 as its data type, whatever type the wrapped column has.
 */
using System.Data;

namespace Torvoza.Galtenix.Settings.Model
{
    public class NoInsertSettingsColumn : SettingsColumnDecorator
    {
        public NoInsertSettingsColumn(ISettingsColumn settingsColumn) : base(settingsColumn)
        {
        }

        public override DbType DataType
        {
            get { return DbType.Int32; }
        }
    }
}
