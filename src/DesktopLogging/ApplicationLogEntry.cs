/*
 * Represents one captured log entry as a record and formats it as multi-line text for copying.
 * ToClipboardText starts with a header holding the local timestamp and level. It then adds the
 * action if present, the message, the properties sorted by key and the exception text if present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Desktop.Logging;

/// <summary>Immutable log entry captured by the application.</summary>
public sealed record ApplicationLogEntry(
    DateTimeOffset Timestamp,
    Serilog.Events.LogEventLevel Level,
    string Message,
    string? Exception,
    string? Action = null,
    IReadOnlyDictionary<string, string>? Properties = null)
{
    /// <summary>Returns this entry as copyable plain text.</summary>
    public string ToClipboardText()
    {
        var lines = new List<string>();
        var header = new StringBuilder();
        // Converts to local time and prints milliseconds and the UTC offset.
        header.Append('[').Append(Timestamp.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss.fff zzz"))
            .Append("] [").Append(Level).Append(']');
        lines.Add(header.ToString());

        var messageLines = lines;
        if (!string.IsNullOrWhiteSpace(Action))
        {
            messageLines.Add("Action: " + Action);
        }
        messageLines.Add(Message);

        if (Properties is { Count: > 0 })
        {
            messageLines.Add("Properties:");
            // Sorts here because Properties may be any dictionary, not only the sorted one that
            // ApplicationLogBuffer builds.
            messageLines.AddRange(Properties
                .OrderBy(property => property.Key, StringComparer.OrdinalIgnoreCase)
                .Select(property => property.Key + ": " + property.Value));
        }

        // Null, empty or whitespace-only exception text adds no section.
        if (!string.IsNullOrWhiteSpace(Exception))
        {
            messageLines.Add("Exception:");
            messageLines.Add(Exception);
        }

        // Joins lines with the platform newline, with no trailing newline.
        return string.Join(Environment.NewLine, messageLines);
    }
}
