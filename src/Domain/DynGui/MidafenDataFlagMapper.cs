/*
 * Maps MidafenDataFlag to the tdb_flag table using the base flag mapping plus a placement column.
 */
namespace Domain.DynGui
{
  public class MidafenDataFlagMapper : DynGuiFlagMapper<MidafenDataFlag>
  {
    public MidafenDataFlagMapper() : base(new MidafenDataFlagMapperBuilder())
    {
    }

    private sealed class MidafenDataFlagMapperBuilder : DynGuiFlagMapperBuilder<MidafenDataFlag>
    {
      public MidafenDataFlagMapperBuilder() : base("tdb_flag")
      {
      }

      public override void Build()
      {
        // The base mapping runs first, so placement is added on top of the inherited columns.
        base.Build();

        Value("placement").BindTo(x => x.Placement);
      }
    }
  }

  public class MidafenDataFlag : DynGuiFlag
  {
  }
}
