/*
 * Maps MidafenDataField to the tdb_field table; the builder passes only the table name, so every
 * column comes from the base field mapping.
 */
namespace Domain.DynGui
{
  public class MidafenDataFieldMapper : DynGuiFieldMapper<MidafenDataField>
  {
    public MidafenDataFieldMapper() : base(new MidafenDataFieldMapperBuilder())
    {
    }

    private sealed class MidafenDataFieldMapperBuilder : DynGuiFieldMapperBuilder<MidafenDataField>
    {
      public MidafenDataFieldMapperBuilder() : base("tdb_field")
      {
      }
    }
  }

  public class MidafenDataField : DynGuiField
  {
  }
}
