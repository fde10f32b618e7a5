/*
 * Maps MidafenDataGroup to the tdb_group table; only the table name is supplied, so all columns
 * come from the base group mapping.
 */
namespace Domain.DynGui
{
  public class MidafenDataGroupMapper : DynGuiGroupMapper<MidafenDataGroup>
  {
    public MidafenDataGroupMapper() : base(new MidafenDataGroupMapperBuilder())
    {
    }

    private sealed class MidafenDataGroupMapperBuilder : DynGuiGroupMapperBuilder<MidafenDataGroup>
    {
      public MidafenDataGroupMapperBuilder() : base("tdb_group")
      {
      }
    }
  }

  public class MidafenDataGroup : DynGuiGroup
  {
  }
}
