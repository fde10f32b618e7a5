/*
 * Loads domain occurrences that match a database filter.
 */
using Domain;
using Infrastructure.ORM;
using System.Collections.Generic;

namespace Integration.Concepts.Components
{
    public interface ICanLoadOccurrencesByFilter
    {
        IEnumerable<Occurrence> LoadOccurrences(DbFilter filter);
    }
}
