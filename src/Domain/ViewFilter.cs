using System.Collections.Generic;
using System.Linq;

namespace Domain
{
    /// <summary>A view filter over the given elements.</summary>
    public class ViewFilter : IViewFilter
    {
        public ViewFilter(string name, IEnumerable<IViewFilterElement> filterElements)
        {
            Name = name;
            FilterElements = filterElements.ToList();
        }

        public string Name { get; }

        public IEnumerable<IViewFilterElement> FilterElements { get; }

        /// <summary>Whether the filter holds an element with the same flag, group and element numbers.</summary>
        public bool IsElementIncluded(IViewFilterElement element)
        {
            return FilterElements.Any(e => e.EqualsViewFilter(element));
        }
    }
}
