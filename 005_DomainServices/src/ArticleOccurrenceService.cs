using System.Collections.Generic;
using System.Linq;

namespace Domain.Services
{
  /// <summary>
  /// The IFC GUIDs the occurrence persister stored for occurrences (occurrence_guid), read through
  /// <see cref="IOccurrenceIfcGuidProvider"/>.
  /// </summary>
  public class ArticleOccurrenceService : IArticleOccurrenceService
  {
    private readonly IOccurrenceIfcGuidProvider guidProvider;

    public ArticleOccurrenceService(IOccurrenceIfcGuidProvider guidProvider)
    {
      this.guidProvider = guidProvider;
    }

    public IEnumerable<string> GetGuidsForOccurrences(IEnumerable<Occurrence> occurrences)
    {
      return occurrences.SelectMany(guidProvider.GetIfcGuids).Distinct().ToList();
    }
  }
}
