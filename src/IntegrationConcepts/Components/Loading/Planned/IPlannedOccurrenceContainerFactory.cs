/*
 * Declares a factory that wraps a domain Occurrence into a planned-occurrence container, given the
 * attribute definition used as its key.
 */
using Domain;
using Infrastructure.ORM.Attribute;

namespace Integration.Concepts.Components.Loading.Planned
{
    public interface IPlannedOccurrenceContainerFactory
    {
        IPlannedOccurrenceContainer Create(Occurrence occurrence, AttributeDefinition keyAttributeDefinition);
    }
}
