/*
 * The base, undecorated column holds a name, a label key, a data type, optional help text and a
 * list of validators. The short constructors build the label as "LANG_" plus the upper-cased name,
 * so "price" becomes "LANG_PRICE". A null label falls back to the name with its first letter
 * upper-cased. Validate runs every validator and keeps only the non-empty messages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Torvoza.Galtenix.Settings.Model
{
    public class SettingsColumn : ISettingsColumn
    {
        public SettingsColumn(string columnName)
            : this(columnName, "LANG_" + columnName.ToUpper(), DbType.String)
        {
        }

        public SettingsColumn(string columnName, DbType type)
            : this(columnName, "LANG_" + columnName.ToUpper(), type)
        {
        }

        public SettingsColumn(string columnName, string columnLabelConstant, DbType type)
        {
            this.ColumnName = columnName;
            this.ColumnLabel = columnLabelConstant ?? columnName.ToUpperFirstLetter();
            this.DataType = type;
            ValidationLogic = new List<Func<string, string>>();
        }

        public string ColumnName { get; private set; }

        public string ColumnLabel { get; private set; }

        public string HelpText { get; set; }

        public DbType DataType { get; private set; }
        protected IList<Func<string, string>> ValidationLogic { get; set; }

        public ISettingsColumn ValidateFor(Func<string, string> validator)
        {
            ValidationLogic.Add(validator);
            // Returns the column itself so that validators can be chained at construction.
            return this;
        }

        public IEnumerable<string> Validate(string value)
        {
            return this.ValidationLogic.Select(x => x(value)).Where(x => !string.IsNullOrEmpty(x)).ToList();
        }

        /// <summary>
        /// The undecorated column matches no decorator type, which ends the IsA walk through a
        /// decorator chain.
        /// </summary>
        public bool IsA<T>() where T : ISettingsColumn
        {
            return false;
        }
    }
}
