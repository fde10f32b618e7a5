using System.Collections.Generic;

namespace Domain.Services
{
  public interface IOccurrenceIfcGuidProvider
  {
    /// <summary>
    /// Stored IFC GUIDs of the occurrence.
    /// </summary>
    IEnumerable<string> GetIfcGuids(Occurrence occurrence);
  }
}
