/*
 * Null-object list view model that always exposes an empty list, ignores ChangeList calls and
 * never reports changes, while still building its own EntitiesListView.
 */
using System.Collections.Generic;
using Frontend.Infrastructure.Notification;
using Frontend.WPF.ViewModels;

namespace Desktop.Common.Lists
{
    public class EmptyEntitiesListViewModel<T> : ViewModel<EntitiesListView>, IEntitiesListViewModel<T>
    {
        public IEnumerable<T> Values { get; } = new List<T>();
        public T SelectedValue { get; set; }

        public WeakEvent<T> SelectionChanged { get; set; } = new WeakEvent<T>();

        public EmptyEntitiesListViewModel() : base(new EntitiesListView())
        {
        }

        public bool HasChanged { get; }

        /// <summary>
        /// Intentionally empty, so Values stays empty and HasChanged stays false.
        /// </summary>
        public void ChangeList(IEnumerable<T> newValues, bool reset = false)
        {
        }
    }
}
