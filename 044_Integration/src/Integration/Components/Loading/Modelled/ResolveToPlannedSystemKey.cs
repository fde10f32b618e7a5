using Integration.Components.Concepts;

namespace Integration.Components.Loading.Modelled
{
    /// <summary>
    /// A planned system has one key per discipline.
    /// </summary>
    public delegate PlannedSystemKey ResolveToPlannedSystemKey(PlannedSystemId internalId, Discipline discipline);
}
