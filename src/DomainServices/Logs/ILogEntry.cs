using System;

namespace Domain.Services.Logs
{
    /// <summary>
    /// One line of a merged change history (core fields and form fields of an item), as the log
    /// list shows it.
    /// </summary>
    public interface ILogEntry
    {
        DateTime Time { get; }

        string Action { get; }

        string Field { get; }

        string OldValue { get; }

        string NewValue { get; }

        string UserInfo { get; }

        string ChangeNote { get; }

        string ChangeList { get; }

        string ChangeSource { get; }
    }
}
