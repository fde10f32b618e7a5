using Infrastructure.ORM;
using System.Collections.Generic;

namespace Domain.Services
{
  public interface IArticleOccurrenceService
  {
    /// <summary>
    /// The stored IFC GUIDs of the occurrences, each once.
    /// </summary>
    IEnumerable<string> GetGuidsForOccurrences(IEnumerable<Occurrence> occurrences);

    /// <summary>
    /// The occurrences of the articles in the project, each with its room (null when in none).
    /// </summary>
    IEnumerable<Occurrence> GetOccurrencesWithRoomFor(IProject project, List<Article> articles, List<IAttributeDefinition> articleAttributeDefinitions);

    /// <summary>
    /// The occurrences in the rooms, each with its article read with the attributes.
    /// </summary>
    IEnumerable<Occurrence> GetOccurrencesWithArticleFor(IProject project, List<Room> rooms, List<IAttributeDefinition> articleAttributeDefinitions);
  }
}
