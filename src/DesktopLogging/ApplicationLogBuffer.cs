/*
 * Acts as a Serilog sink that turns each event into an ApplicationLogEntry, keeps entries in a
 * first-in, first-out queue trimmed to an optional capacity, and raises Updated after each change.
 * Emit pulls the "Action" property out on its own and renders the other properties into a sorted
 * map. All queue access happens under _sync, and readers receive array copies. Remove matches
 * entries by reference identity, not by record value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog.Core;
using Serilog.Events;

namespace Desktop.Logging;

/// <summary>Keeps an optionally bounded, UI-friendly copy of Serilog events.</summary>
public sealed class ApplicationLogBuffer : ILogEventSink
{
    private readonly int? _capacity;
    private readonly Queue<ApplicationLogEntry> _entries = new();
    private readonly object _sync = new();

    /// <summary>Raised after buffered entries change.</summary>
    public event EventHandler? Updated;

    /// <summary>Initializes a bounded log buffer. Null keeps every captured entry.</summary>
    public ApplicationLogBuffer(int? capacity = null)
    {
        // The pattern does not match null, so null means unbounded, while 0 or -1 throws.
        if (capacity is <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(capacity), "Capacity must be positive.");
        }

        _capacity = capacity;
    }

    /// <inheritdoc />
    public void Emit(LogEvent logEvent)
    {
        ArgumentNullException.ThrowIfNull(logEvent);

        string? action = logEvent.Properties.TryGetValue("Action", out var rawAction)
            ? RenderPropertyValue(rawAction)
            : null;

        // Keys that differ only by case collapse into one, and the last value seen wins.
        var properties = new SortedDictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var (key, value) in logEvent.Properties)
        {
            // Action is kept out of the map so that it is not shown twice.
            if (!key.Equals("Action", StringComparison.OrdinalIgnoreCase))
            {
                properties[key] = RenderPropertyValue(value);
            }
        }

        var entry = new ApplicationLogEntry(
            logEvent.Timestamp,
            logEvent.Level,
            logEvent.RenderMessage(),
            logEvent.Exception?.ToString(),
            action,
            properties);

        lock (_sync)
        {
            _entries.Enqueue(entry);
            // Drops the oldest entries first: with capacity 3, a fourth Emit removes the earliest
            // entry.
            while (_capacity is int capacity && _entries.Count > capacity)
            {
                _entries.Dequeue();
            }
        }

        // Raised after the lock is released, on the thread that emitted the event.
        Updated?.Invoke(this, EventArgs.Empty);
    }

    private static string RenderPropertyValue(LogEventPropertyValue value)
    {
        // Returns strings without the quotes that ScalarValue.ToString would add.
        if (value is ScalarValue { Value: string text })
        {
            return text;
        }

        return value.ToString();
    }

    /// <summary>Returns a point-in-time snapshot, newest first.</summary>
    public IReadOnlyList<ApplicationLogEntry> GetNewestFirst()
    {
        lock (_sync)
        {
            // Orders by timestamp, not arrival order, and the sort is stable, so entries with
            // equal timestamps stay oldest first. The array lets callers iterate without holding
            // the lock.
            return _entries.OrderByDescending(entry => entry.Timestamp).ToArray();
        }
    }

    /// <summary>Removes selected entries while preserving unselected entries and their order.</summary>
    public int Remove(IEnumerable<ApplicationLogEntry> entries)
    {
        ArgumentNullException.ThrowIfNull(entries);

        // Records compare by value, so reference identity keeps identical-looking entries that
        // were not selected.
        var toRemove = new HashSet<ApplicationLogEntry>(entries, ReferenceEqualityComparer.Instance);
        if (toRemove.Count == 0)
        {
            return 0;
        }

        int removed;
        lock (_sync)
        {
            // Rebuilds the queue so that the retained entries keep their original order.
            var retained = _entries.Where(entry => !toRemove.Contains(entry)).ToArray();
            removed = _entries.Count - retained.Length;
            _entries.Clear();
            foreach (var entry in retained)
            {
                _entries.Enqueue(entry);
            }
        }

        // No event is raised when none of the given entries was in the buffer.
        if (removed > 0)
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }

        return removed;
    }
}
