using System.Collections.Generic;

namespace Domain.DynGui
{
    /// <summary>Reads the rows of one DynGui definition.</summary>
    public interface IDynGuiBuilder
    {
        IList<DynGuiFlag> LoadFlags();

        IList<DynGuiGroup> LoadGroups();

        IList<DynGuiGroupElement> LoadGroupElements();

        IList<DynGuiField> LoadFields();
    }
}
