using System.Collections.Generic;
using System.Linq;
namespace Reports.Contracts
{
    public static class ContentSectionDtoExtensions
    {
        /// <summary>
        /// Returns all of a sections containerss
        /// </summary>
        public static IEnumerable<VerticalContentContainerDto> GetContentContainers(this ContentSectionDto section)
        {
            // Returns only the content containers, never the repeat info containers, and an empty
            // sequence when the section or its page repeat section is null.
            return section?.PageRepeatSection?.ContentContainers ?? Enumerable.Empty<VerticalContentContainerDto>();
        }

        /// <summary>
        /// Recursively gets all ContentSectionDtos in a section
        /// For example if a section contains a ContentContainerDto which is a subHost containing another ContentSectionDto,
        /// this extension would return both ContentSectionDtos
        /// </summary>
        public static IReadOnlyList<ContentSectionDto> GetAllContentSections(this ContentSectionDto section)
        {
            var containers = GetAllContainers(section);
            // A null section, missing page repeat section or no containers all yield a new empty
            // list rather than null.
            if (containers == null || !containers.Any())
            {
                return Enumerable.Empty<ContentSectionDto>().ToList();
            }
            var result = new List<ContentSectionDto>();
            RecursiveGetContentSections(containers, result);
            return result;
        }

        /// <summary>
        /// Returns all repeat and content containers in a section
        /// </summary>
        private static IEnumerable<VerticalContentContainerDto> GetAllContainers(this ContentSectionDto section)
        {
            if(section?.PageRepeatSection == null)
            {
                return Enumerable.Empty<VerticalContentContainerDto>();
            }
            // Repeat containers come before row containers, so their content sections appear first
            // in the result.
            var repeatContainers = section.PageRepeatSection.RepeatInfo ?? Enumerable.Empty<VerticalContentContainerDto>();
            var rowContainers = section.PageRepeatSection.ContentContainers ?? Enumerable.Empty<VerticalContentContainerDto>();
            return Enumerable.Concat(repeatContainers, rowContainers);
        }

        /// <summary>
        /// Depth first: a container with its own Content is added and not descended into; only
        /// containers without Content are searched through their child containers.
        /// </summary>
        private static void RecursiveGetContentSections(IEnumerable<ContentContainerBaseDto> contentContainers, List<ContentSectionDto> result)
        {
            foreach (var container in contentContainers)
            {
                // Content is checked first, so a container with both content and children
                // contributes only its content.
                if(container.Content != null)
                {
                    result.Add(container.Content);
                }
                else
                {
                    RecursiveGetContentSections(container.ChildContainers(), result);
                }
            }
        }
    }
}
