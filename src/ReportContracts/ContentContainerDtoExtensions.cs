/*
 * Gives a uniform child list for any container.
 */
using System.Collections.Generic;
using System.Linq;

namespace Reports.Contracts
{
    public static class ContentContainerDtoExtensions
    {
        /// <summary>
        /// Vertical children win over horizontal whenever the vertical array is non-null, even if
        /// it is empty; a null container or no children gives an empty sequence.
        /// </summary>
        public static IEnumerable<ContentContainerBaseDto> ChildContainers(this ContentContainerBaseDto contentContainer)
        {
            return ((IEnumerable<ContentContainerBaseDto>)contentContainer?.VerticalContentContainers) ??
                   ((IEnumerable<ContentContainerBaseDto>)contentContainer?.HorizontalContentContainers) ?? Enumerable.Empty<ContentContainerBaseDto>();
        }
    }
}
