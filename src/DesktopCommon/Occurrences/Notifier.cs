using System.Collections.Generic;
using System.Linq;
using Desktop.Common.MainViews;
using Domain;
using Frontend.Infrastructure.Notification;

namespace Desktop.Common.Occurrences
{
    /// <summary>
    /// Announces occurrences changed by a statement outside the scope's edit operations (a product
    /// assigned to them): the perspective's occurrence list reads its rows again, and the selected
    /// occurrences among them are announced as edited.
    /// </summary>
    public class Notifier
    {
        private readonly Mediator scope;
        private readonly IPerspectiveModule module;

        public Notifier(Mediator scope, IPerspectiveModule module)
        {
            this.scope = scope;
            this.module = module;
        }

        public void NotifyOccurrenceChanges(IEnumerable<int> occurrenceIds)
        {
            var ids = new HashSet<int>(occurrenceIds);
            if (ids.Count == 0)
            {
                return;
            }

            module.Views.GetIfShown<OccurrenceListViewModel>()?.ReloadAll();
            var changed = scope.For<Occurrence>().Selection.Get().Where(o => ids.Contains(o.Id)).ToList();
            if (changed.Any())
            {
                scope.For<Occurrence>().Edit.FireAfter(changed);
            }
        }
    }
}
