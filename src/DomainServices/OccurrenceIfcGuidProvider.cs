using System.Collections.Generic;
using System.Linq;
using Infrastructure.Data;

namespace Domain.Services
{
  /// <summary>
  /// Reads back the GUIDs stored by the persister.
  /// </summary>
  public class OccurrenceIfcGuidProvider : IOccurrenceIfcGuidProvider
  {
    private readonly ISqlExecuter executer;

    public OccurrenceIfcGuidProvider(ISqlExecuter executer)
    {
      this.executer = executer;
    }

    public IEnumerable<string> GetIfcGuids(Occurrence occurrence)
    {
      const string sql = @"SELECT occurrence_id, ifc_guid FROM occurrence_guid WHERE occurrence_id = :occurrence_id";

      // Returns a materialized list; an occurrence with no rows gives an empty list.
      return executer.Query(sql)
        .Arg("occurrence_id", occurrence.Id)
        .Read<(int id, string ifcGuid)>()
        .Select(r => r.ifcGuid)
        .ToList();
    }
  }
}
