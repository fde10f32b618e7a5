using System.Collections.Generic;

namespace Domain.Services
{
  public interface IArticleOccurrenceService
  {
    /// <summary>
    /// The stored IFC GUIDs of the occurrences, each once.
    /// </summary>
    IEnumerable<string> GetGuidsForOccurrences(IEnumerable<Occurrence> occurrences);
  }
}
