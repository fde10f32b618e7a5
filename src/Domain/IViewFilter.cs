using System.Collections.Generic;

namespace Domain
{
    /// <summary>A named set of DynGui elements that a form shows, the others being hidden.</summary>
    public interface IViewFilter
    {
        string Name { get; }

        IEnumerable<IViewFilterElement> FilterElements { get; }

        bool IsElementIncluded(IViewFilterElement element);
    }

    /// <summary>One DynGui group element a view filter shows.</summary>
    public interface IViewFilterElement
    {
        string FlagNumber { get; }

        string GroupNumber { get; }

        string GroupElementNumber { get; }

        bool EqualsViewFilter(IViewFilterElement element);
    }
}
