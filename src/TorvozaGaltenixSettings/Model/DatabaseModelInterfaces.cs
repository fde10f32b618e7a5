/*
 * Declares the states a settings row can be in and the contract for a settings column: its name,
 * label, help text and database type, chainable validation rules, value validation and kind
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Torvoza.Galtenix.Settings.Model
{
    public enum SettingsRowState
    {
        Default,
        Edited,
        New,
        Deleted
    }

    public interface ISettingsColumn
    {
        string ColumnName { get; }
        string ColumnLabel { get; }
        string HelpText { get; }
        DbType DataType { get; }

        ISettingsColumn ValidateFor(System.Func<string, string> validationLogic);

        IEnumerable<string> Validate(string value);
        bool IsA<T>() where T : ISettingsColumn;
    }
}
