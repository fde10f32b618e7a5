using System.Collections.Generic;

namespace Domain.Services
{
  /// <summary>
  /// Stores and removes the IFC GUIDs of occurrences (occurrence_guid).
  /// </summary>
  public interface IOccurrenceIfcGuidPersister
  {
    /// <summary>
    /// Replaces the occurrence's GUIDs with the given ones; a GUID held by another occurrence
    /// moves to this one.
    /// </summary>
    void StoreInDb(int occurrenceId, IEnumerable<string> ifcGuids);

    void RemoveFromDb(int occurrenceId);

    void RemoveFromDb(IEnumerable<string> guids);
  }
}
