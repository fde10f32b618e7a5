/*
 * Attaches a default-value source to a wrapped column. DefaultValue calls the supplied function on
 * every read and does not cache the result.
 */
using System;

namespace Torvoza.Galtenix.Settings.Model
{
    public class DefaultValueSettingsColumn : SettingsColumnDecorator
    {
        private readonly Func<string> valueFunc;

        public DefaultValueSettingsColumn(ISettingsColumn settingsColumn, Func<string> valueFunc) : base(settingsColumn)
        {
            this.valueFunc = valueFunc;
        }

        public string DefaultValue { get { return this.valueFunc(); } }
    }
}
