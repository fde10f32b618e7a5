/*
 * A contract LinkOccurrenceExecutor uses to link an occurrence with instances, reporting success
 * as a bool, and to unlink them.
 */
using System.Collections.Generic;
using Domain;

namespace Integration.Concepts.Components.Services
{
    public interface ICanLinkAndSync<in TInstance>
    {
        bool LinkAndSyncData(Occurrence occurrence, IEnumerable<TInstance> instances, bool isOccurrenceNew);

        void Unlink(Occurrence occurrence, IEnumerable<TInstance> instances, bool updateGaltenix);

    }
}
