/*
 * Maps MidafenDataGroupElement to the tdb_group_element table with the inherited mapping
 * unchanged; the empty subclass gives MidafenDataBuilder a distinct type to request from its
 * factory.
 */
namespace Domain.DynGui
{
  public class MidafenDataGroupElementMapper : DynGuiGroupElementMapper<MidafenDataGroupElement>
  {
    public MidafenDataGroupElementMapper() : base(new MidafenDataGroupElementMapperBuilder())
    {
    }

    private sealed class MidafenDataGroupElementMapperBuilder : DynGuiGroupElementMapperBuilder<MidafenDataGroupElement>
    {
      public MidafenDataGroupElementMapperBuilder() : base("tdb_group_element")
      {
      }
    }
  }

  public class MidafenDataGroupElement : DynGuiGroupElement
  {
  }
}
