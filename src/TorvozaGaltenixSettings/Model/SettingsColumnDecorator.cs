/*
 * Base for column decorators. Each wraps another column and forwards name, label, help text, type
 * and validation to it, so any number of layers can stack around one SettingsColumn. IsA is true
 * if any layer's exact type matches. Decorations lists the layers from innermost to outermost.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Torvoza.Galtenix.Settings.Model
{
    public abstract class SettingsColumnDecorator : ISettingsColumn
    {
        private readonly ISettingsColumn column;

        protected SettingsColumnDecorator(ISettingsColumn settingsColumn)
        {
            this.column = settingsColumn;
        }

        public virtual string ColumnName { get { return this.column.ColumnName; } }

        public virtual string ColumnLabel { get { return this.column.ColumnLabel; } }

        public string HelpText { get { return this.column.HelpText; } }

        public virtual DbType DataType { get { return this.column.DataType; } }

        public IEnumerable<SettingsColumnDecorator> Decorations
        {
            get
            {
                // Recursing into the inner decorator first makes the list ordered inside-out,
                // ending with this layer.
                if (this.column is SettingsColumnDecorator)
                    return ((SettingsColumnDecorator)this.column).Decorations.Concat(new List<SettingsColumnDecorator> { this });
                return new List<SettingsColumnDecorator> { this };
            }
        }

        public ISettingsColumn ValidateFor(Func<string, string> validationLogic)
        {
            // The validator is stored on the innermost column, so every layer of the chain shares
            // one validator list.
            this.column.ValidateFor(validationLogic);
            return this;
        }

        public virtual IEnumerable<string> Validate(string value)
        {
            return this.column.Validate(value);
        }

        public bool IsA<T>() where T : ISettingsColumn
        {
            // This compares exact types, so a subclass of T does not count as T.
            return this.GetType() == typeof(T) || this.column.IsA<T>();
        }

        public T As<T>() where T : SettingsColumnDecorator
        {
            // First throws when no layer matches, so call IsA<T> beforehand if the decoration may
            // be absent. With duplicate layers, the innermost one is returned.
            return (T)(Decorations.First(x => x.IsOfType<T>()));
        }
    }
}
