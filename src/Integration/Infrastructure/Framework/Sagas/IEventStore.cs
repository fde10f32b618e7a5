/*
 * Event store contract that commits an uncommitted stream and returns the committed one. It reads
 * the committed stream or the last committed version for one event source and Guid, and reads
 * events either in batches or all at once. The event source parameter is the
 * System.Diagnostics.Tracing.EventSource type.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Framework.Events;

namespace Infrastructure.Framework.Sagas
{
    public interface IEventStore
    {
        CommittedEventStream GetForEventSource(System.Diagnostics.Tracing.EventSource eventSource, Guid eventSourceId);

        CommittedEventStream Commit(UncommittedEventStream uncommittedEventStream);

        EventSourceVersion GetLastCommittedVersion(System.Diagnostics.Tracing.EventSource eventSource, Guid eventSourceId);

        IEnumerable<IEvent> GetBatch(int batchesToSkip, int batchSize);

        IEnumerable<IEvent> GetAll();
    }
}
