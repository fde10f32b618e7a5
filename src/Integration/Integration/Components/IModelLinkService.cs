/*
 * Acts on one occurrence, given by integer id, and a set of instance id strings: it adds the
 * occurrence, links and syncs it, or only syncs it.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Components
{
    public interface IModelLinkService 
    {
        void AddOccurrence(int occurrenceId, IEnumerable<string> instances);
        void LinkAndSync(int occurrenceId, IEnumerable<string> instanceIds);
        void Sync(int occurrenceId, IEnumerable<string> instanceIds);
    }
}
