/*
 * Exposes the change-list state as the current SQL context through one lazily created instance. It
 * raises ContextChanged whenever that state reports a change in its logging-started flag.
 */
using Desktop.Common.ChangeList;
using Domain.Services.ChangeLists;
using Infrastructure.Data;
using System;

namespace Torvoza.Galtenix.SQL
{
    public class LegacySqlContextAccessor : ISqlContextAccessor
    {
        private static readonly Lazy<LegacySqlContextAccessor> singleton = new Lazy<LegacySqlContextAccessor>(() => new LegacySqlContextAccessor());

        private LegacySqlContextAccessor()
        {
            // This subscription is made once, in the private constructor, so it lasts as long as
            // the singleton.
            ChangeListState.Instance.IsLoggingStartedChanged += () => ContextChanged?.Invoke(this, EventArgs.Empty);
        }

        public static LegacySqlContextAccessor Instance => singleton.Value;

        public ISqlContext Current
        {
            get
            {
                var state = ChangeListState.Instance;
                // A new SqlContext is built on every read; null comes back only when
                // ChangeListState.Instance is null.
                if (state != null) return new SqlContext().FromChangeList(state);
                return null;
            }
        }

        public event EventHandler ContextChanged;
    }
}
