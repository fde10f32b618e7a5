/*
 * Selects an item in the IFC view by publishing a selection event on the global messenger. The
 * event always carries a list with exactly that one item.
 */
using System.Collections.Generic;
using Desktop.Common.Panes;
using Domain;
using Frontend.Infrastructure.Notification;
using Infrastructure.Extensions;
using Infrastructure.ORM;

namespace Desktop.Common.Ifc
{
    internal class IfcNavigator : IIfcNavigator
    {
        public void SetSelection<TItem>(TItem item)
        {
           Messenger.GlobalMessenger.Publish(IfcSelectEvent.Create(item));
        }

        /// <summary>
        /// This nested helper has the same name as the public generic event, so the code inside it
        /// qualifies the outer type with its namespace.
        /// </summary>
        private static class IfcSelectEvent
        {
            public static Common.Ifc.IfcSelectEvent<TItem> Create<TItem>(TItem selection)
            {
                return new Common.Ifc.IfcSelectEvent<TItem>
                {
                    Selection = new List<TItem>{selection}
                };
            }
        }
    }

    public sealed class IfcSelectEvent<TItem>
    {
        /// <summary>
        /// The internal constructor and setter mean only this assembly can create or fill these
        /// events.
        /// </summary>
        internal IfcSelectEvent()
        {}

        public IEnumerable<TItem> Selection { get; internal set; }
    }
}
