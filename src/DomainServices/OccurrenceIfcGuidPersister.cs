using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infrastructure.Data;
using Infrastructure.Extensions;

namespace Domain.Services
{
  /// <summary>
  /// Keeps the occurrence_guid rows for an occurrence, one row per IFC GUID.
  /// </summary>
  public class OccurrenceIfcGuidPersister : IOccurrenceIfcGuidPersister
  {
    private readonly ISqlExecuter executer;

    public OccurrenceIfcGuidPersister(ISqlExecuter executer)
    {
      this.executer = executer;
    }

    public void StoreInDb(int occurrenceId, IEnumerable<string> ifcGuids)
    {
      ifcGuids.ThrowIfNull(nameof(ifcGuids));
      // An empty set returns before the delete, so passing no GUIDs leaves the occurrence's
      // existing rows untouched.
      if (!ifcGuids.Any())
      {
        return;
      }

      // GUIDs are inlined into the SQL below, so every one must hold only letters, digits, '$' or
      // '_' before any statement runs.
      if (!ifcGuids.All(s => IsValidGuid(s)))
      {
        throw new ArgumentOutOfRangeException(nameof(ifcGuids), "Invalid Global Ids. The global IDs is not in the correct format");
      }

      //On conflict, overwrite the old occurrenceId where the ifcGuid is the same
      const string insertPattern = "INSERT INTO occurrence_guid(occurrence_id, ifc_guid) VALUES {0} ON CONFLICT ON CONSTRAINT occurrence_guid_ifc_guid_key DO UPDATE SET occurrence_id = EXCLUDED.occurrence_id";
      const string removePattern = "DELETE FROM occurrence_guid WHERE occurrence_id = {0}";

      var values = new StringBuilder();

      // Distinct keeps one VALUES tuple per GUID; a repeated GUID in a single INSERT ... ON
      // CONFLICT DO UPDATE would hit the same row twice and fail.
      foreach (var guid in ifcGuids.Distinct())
      {
        if (values.Length > 0)
        {
          values.Append(',');
        }
        values.Append($"({occurrenceId}, '{guid}')");
      }

      // The delete must run first so the stored set is replaced, not merged: GUIDs missing from
      // the new list are dropped.
      executer.ExecuteNonQuery(string.Format(removePattern, occurrenceId), ParamDictionary.Empty);
      executer.ExecuteNonQuery(string.Format(insertPattern, values), ParamDictionary.Empty);
    }

    public void RemoveFromDb(int occurrenceId)
    {
      const string removePattern = "DELETE FROM occurrence_guid WHERE occurrence_id = {0}";
      executer.ExecuteNonQuery(string.Format(removePattern, occurrenceId), ParamDictionary.Empty);
    }

    public void RemoveFromDb(IEnumerable<string> guids)
    {
      // Any invalid GUID makes the whole call a no-op rather than deleting only the valid ones.
      if (guids == null || !guids.Any() || !guids.All(s => IsValidGuid(s)))
      {
        return;
      }

      var values = string.Join(", ", guids.Select((s) => "'" + s + "'"));
      const string removePattern = "DELETE FROM occurrence_guid WHERE ifc_guid IN (";
      executer.ExecuteNonQuery(removePattern + values + ")", ParamDictionary.Empty);
    }

    // https://standards.buildingsmart.org/IFC/RELEASE/IFC2x3/TC1/HTML/ifcutilityresource/lexical/ifcbase64decode.htm
    private bool IsValidGuid(string str)
    {
      // An empty string passes this check.
      foreach (var t in str)
      {
        if (!char.IsLetterOrDigit(t) && t != '$' && t != '_')
        {
          return false;
        }
      }

      return true;
    }
  }
}
