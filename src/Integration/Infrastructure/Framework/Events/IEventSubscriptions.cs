/*
 * Storage contract for event subscriptions: read all of them, save one, and reset the last-event
 * marker.
 */
using System.Collections.Generic;
using Infrastructure.Framework.Commands;
using Infrastructure.Framework.Configuration;
using Infrastructure.Framework.Entities;
using Infrastructure.Framework.Execution;
using Infrastructure.Framework.LifeCycle;
using Infrastructure.Syntax;

namespace Infrastructure.Framework.Events
{
    public interface IEventSubscriptions
    {
       
        IEnumerable<EventSubscription> GetAll();
        void Save(EventSubscription subscription);
        /// <summary>
        /// Acts on every stored subscription in one call and takes no subscription argument.
        /// </summary>
        void ResetLastEventForAllSubscriptions();

    }
}
