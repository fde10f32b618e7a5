/*
 * Gives a settings column a list of label/data choices that a function rebuilds on every read of
 * Values. WithNullValues puts an empty-label, null-data choice in front of any list. ComboValue
 * equality and hashing use only Data, so two choices with different labels but the same data are
 * equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torvoza.Galtenix.Settings.Model
{
    public static class ComboValueExtensions
    {
        public static IEnumerable<ComboValue> WithNullValues(this IEnumerable<ComboValue> values)
        {
            return new List<ComboValue> { new ComboValue(string.Empty, null) }.Concat(values);
        }
    }

    public class ComboSettingsColumn : SettingsColumnDecorator
    {
        private readonly Func<IEnumerable<ComboValue>> valuesFunc;

        public ComboSettingsColumn(ISettingsColumn settingsColumn, Func<IEnumerable<ComboValue>> valuesFunc)
            : base(settingsColumn)
        {
            this.valuesFunc = valuesFunc;
        }
        /// <summary>
        /// Each plain string becomes a choice whose label and data are the same text, so "EUR" maps
        /// to ComboValue("EUR", "EUR").
        /// </summary>
        public ComboSettingsColumn(ISettingsColumn settingsColumn, Func<IEnumerable<string>> valuesFunc)
            : base(settingsColumn)
        {
            this.valuesFunc = () => valuesFunc().Select(x => new ComboValue(x, x));
        }

        /// <summary>
        /// Values is not cached. Every read calls the supplied function again, which may run a new
        /// query.
        /// </summary>
        public IEnumerable<ComboValue> Values { get { return valuesFunc(); } }
    }

    public class ComboValue
    {
        public ComboValue(string label, string data)
        {
            Label = label;
            Data = data;
        }

        public string Label { get; private set; }

        public string Data { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as ComboValue;
            if (other == null)
                return false;
            return other.Data == Data;
        }

        public override int GetHashCode()
        {
            return Data != null ? Data.GetHashCode() : 0;
        }
    }
}
