/*
 * Loads the four kinds of dynamic GUI records (flags, groups, group elements and fields) by asking
 * the injected factory for a builder of each Midafen subtype. It then upcasts the results to their
 * DynGui base types. The methods share only the factory and need no call order.
 */
using System.Collections.Generic;
using System.Linq;
using Infrastructure.ORM;

namespace Domain.DynGui
{
  public class MidafenDataBuilder : IDynGuiBuilder
  {
    private readonly IDbItemBuilderFactory builderFactory;

    public MidafenDataBuilder(IDbItemBuilderFactory builderFactory)
    {
      this.builderFactory = builderFactory;
    }

    public IList<DynGuiFlag> LoadFlags()
    {
      // Cast cannot fail because MidafenDataFlag derives from DynGuiFlag, and ToList runs the
      // query once so callers get a fixed list.
      return builderFactory
        .Get<MidafenDataFlag>()
        .Get()
        .Cast<DynGuiFlag>()
        .ToList();
    }

    public IList<DynGuiGroup> LoadGroups()
    {
      return builderFactory
        .Get<MidafenDataGroup>()
        .Get()
        .Cast<DynGuiGroup>()
        .ToList();
    }

    public IList<DynGuiGroupElement> LoadGroupElements()
    {
      return builderFactory
        .Get<MidafenDataGroupElement>()
        .Get()
        .Cast<DynGuiGroupElement>()
        .ToList();
    }

    public IList<DynGuiField> LoadFields()
    {
      return builderFactory
        .Get<MidafenDataField>()
        .Get()
        .Cast<DynGuiField>()
        .ToList();
    }
  }
}
