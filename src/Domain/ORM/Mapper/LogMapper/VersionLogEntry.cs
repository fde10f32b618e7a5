using System;
using Domain.Services.Logs;

namespace Domain.ORM.Mapper.LogMapper
{
    /// <summary>A log entry found by comparing two versions of a row.</summary>
    public sealed class VersionLogEntry : ILogEntry
    {
        public DateTime Time { get; set; }

        public string Action { get; set; }

        public string Field { get; set; }

        public string OldValue { get; set; }

        public string NewValue { get; set; }

        public string UserInfo { get; set; }

        public string ChangeNote { get; set; }

        public string ChangeList { get; set; }

        public string ChangeSource { get; set; }
    }
}
