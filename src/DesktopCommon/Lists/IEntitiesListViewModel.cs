using System.Collections.Generic;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Lists
{
    /// <summary>A list of entities to pick one from, whose entries the owner may replace.</summary>
    public interface IEntitiesListViewModel<T>
    {
        IEnumerable<T> Values { get; }

        T SelectedValue { get; set; }

        /// <summary>Fired with the newly selected entity.</summary>
        WeakEvent<T> SelectionChanged { get; set; }

        /// <summary>The entries were replaced since the list was first filled (or last reset).</summary>
        bool HasChanged { get; }

        /// <summary>Replaces the entries; with reset the list counts as unchanged afterwards.</summary>
        void ChangeList(IEnumerable<T> newValues, bool reset = false);
    }
}
