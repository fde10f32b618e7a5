/*
 * Registers types that hold process methods, then tries an event on an instance and returns a
 * bool.
 */
using System;

namespace Infrastructure.Framework.Events
{
    public interface IProcessMethodInvoker
    {
        bool TryProcess(object instance, IEvent @event);
        void Register(Type typeWithProcessMethods);
    }
}
