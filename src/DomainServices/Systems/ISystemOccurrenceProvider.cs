using System.Collections.Generic;

namespace Domain.Services.Systems
{
  public interface ISystemOccurrenceProvider
  {
    /// <summary>
    /// Occurrences that are members of the given systems.
    /// </summary>
    IEnumerable<Occurrence> GetOccurrencesFor(IEnumerable<System> systems);
  }
}
