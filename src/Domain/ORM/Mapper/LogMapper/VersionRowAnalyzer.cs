using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Domain.Services.Logs;
using Languages;

namespace Domain.ORM.Mapper.LogMapper
{
    /// <summary>
    /// Groups the versions by the row they belong to and compares each version with the one
    /// before it: the first version is the row's creation, a last version that was ended its
    /// deletion.
    /// </summary>
    public abstract class VersionRowAnalyzer<T> : IVersionRowAnalyzer<T>
    {
        protected static string EditActionLabel => Language.GetLang("LANG_EDIT");

        public IEnumerable<ILogEntry> Analyze(IEnumerable<IVersionRow<T>> rows)
        {
            foreach (var versions in rows.GroupBy(r => GetRowKey(r.Item)))
            {
                IVersionRow<T> previous = null;
                foreach (var version in versions.OrderBy(v => v.VersionStart))
                {
                    var entries = previous == null ? Created(version) : Changed(previous, version);
                    foreach (var entry in entries)
                        yield return entry;
                    previous = version;
                }

                if (previous != null && previous.IsDeleted)
                {
                    foreach (var entry in Deleted(previous))
                        yield return entry;
                }
            }
        }

        /// <summary>What tells the versions of one row from those of the others.</summary>
        protected abstract object GetRowKey(T item);

        protected abstract IEnumerable<ILogEntry> Created(IVersionRow<T> first);

        protected abstract IEnumerable<ILogEntry> Changed(IVersionRow<T> previous, IVersionRow<T> current);

        protected abstract IEnumerable<ILogEntry> Deleted(IVersionRow<T> last);

        protected static ILogEntry Entry(DateTime time, string userName, string action, string field, string oldValue, string newValue)
        {
            return new VersionLogEntry
            {
                Time = time,
                Action = action,
                Field = field ?? string.Empty,
                OldValue = oldValue ?? string.Empty,
                NewValue = newValue ?? string.Empty,
                UserInfo = userName,
            };
        }

        protected static string Format(object value)
        {
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
