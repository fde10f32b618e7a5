using System;
using Domain.Services.ChangeLists;
using Infrastructure.Data;

namespace Desktop.Common.Connection.Infrastructure;

/// <summary>
/// This accessor is used only in WPF as legacy code uses
/// static accessor for database calls.
///
/// This is not the case for frontend as frontend use
/// single sql context for any operation.
/// </summary>
public class LegacySqlContextAccessor : ISqlContextAccessor
{
    private LegacySqlContextAccessor()
    {
        // Raises ContextChanged whenever logging starts or stops, so consumers fetch a new context
        // from Current.
        ChangeList.ChangeListState.Instance.IsLoggingStartedChanged += () => ContextChanged?.Invoke(this, EventArgs.Empty);
    }

    private static readonly Lazy<LegacySqlContextAccessor> Singleton = new(() => new LegacySqlContextAccessor());
    public static LegacySqlContextAccessor Instance => Singleton.Value;

    /// <summary>
    /// Builds a new SqlContext on each read.
    /// </summary>
    public ISqlContext? Current => ChangeList.ChangeListState.Instance is { } state
        ? new SqlContext().FromChangeList(state)
        : null;

    public event EventHandler? ContextChanged;
}
