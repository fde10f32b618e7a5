using Infrastructure.Data;

namespace Domain.Services.Systems
{
  /// <summary>
  /// Keeps the primary system of occurrences (table primary_system).
  /// </summary>
  public class PrimarySystemService : IPrimarySystemService
  {
    private readonly ISqlExecuter executer;

    public PrimarySystemService(ISqlExecuter executer)
    {
      this.executer = executer;
    }

    public void SetPrimarySystem(Occurrence occurrence, System system)
    {
      executer.ExecuteNonQuery(
        "INSERT INTO primary_system (occurrence_id, system_id) VALUES (:occurrence_id, :system_id)" +
        " ON CONFLICT (occurrence_id) DO UPDATE SET system_id = EXCLUDED.system_id",
        new ParamDictionary { { "occurrence_id", occurrence.Id }, { "system_id", system.Id } });
      occurrence.PrimarySystemId = system.Id;
    }
  }
}
