/*
 * Extends plain instance links into richer TInstanceInfo values, which must themselves implement
 * IInstanceLink.
 */
using System.Collections.Generic;

namespace Integration.Concepts.Components.Matching
{
    public interface IInstanceInfoLoader<out TInstanceInfo> where TInstanceInfo : IInstanceLink
    {
        IEnumerable<TInstanceInfo> ExtendWithExtraInfo(IEnumerable<IInstanceLink> instances);
    }
}
