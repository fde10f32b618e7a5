using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Desktop.Common.Property
{
    /// <summary>
    /// The save (or add) event of a property control; its handlers save synchronously through the
    /// arguments' callback or asynchronously on their own.
    /// </summary>
    public sealed class PropertyControlSaveEvent
    {
        private readonly List<Delegate> handlers = new List<Delegate>();

        public bool HasHandlers => handlers.Count > 0;

        /// <summary>True when a handler saves asynchronously (the rows are written to the items before it runs).</summary>
        public bool HasAsyncHandlers => handlers.Any(handler => handler is Func<PropertyControlViewModelSaveEventArgs, CancellationToken, Task>);

        public static PropertyControlSaveEvent operator +(PropertyControlSaveEvent saveEvent, Action<PropertyControlViewModelSaveEventArgs> handler) => saveEvent.Add(handler);

        public static PropertyControlSaveEvent operator +(PropertyControlSaveEvent saveEvent, Func<PropertyControlViewModelSaveEventArgs, CancellationToken, Task> handler) => saveEvent.Add(handler);

        public static PropertyControlSaveEvent operator -(PropertyControlSaveEvent saveEvent, Action<PropertyControlViewModelSaveEventArgs> handler) => saveEvent.Remove(handler);

        public static PropertyControlSaveEvent operator -(PropertyControlSaveEvent saveEvent, Func<PropertyControlViewModelSaveEventArgs, CancellationToken, Task> handler) => saveEvent.Remove(handler);

        internal async Task RaiseAsync(PropertyControlViewModelSaveEventArgs args, CancellationToken cancellationToken)
        {
            foreach (var handler in handlers.ToList())
            {
                if (handler is Func<PropertyControlViewModelSaveEventArgs, CancellationToken, Task> asyncHandler)
                    await asyncHandler(args, cancellationToken);
                else
                    ((Action<PropertyControlViewModelSaveEventArgs>) handler)(args);
            }
        }

        private PropertyControlSaveEvent Add(Delegate handler)
        {
            if (handler != null)
                handlers.Add(handler);
            return this;
        }

        private PropertyControlSaveEvent Remove(Delegate handler)
        {
            var index = handlers.FindLastIndex(h => Equals(h, handler));
            if (index >= 0)
                handlers.RemoveAt(index);
            return this;
        }
    }
}
