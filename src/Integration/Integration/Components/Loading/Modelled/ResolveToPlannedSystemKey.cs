/*
 * Same signature as IPlannedSystemsCache.ResolveToKey, including the Discipline argument, so that
 * method can be passed as this delegate.
 */
using Integration.Concepts.Components.Concepts;

namespace Integration.Concepts.Components.Loading.Modelled
{
    public delegate PlannedSystemKey ResolveToPlannedSystemKey(PlannedSystemId internalId, Discipline discipline);
}
