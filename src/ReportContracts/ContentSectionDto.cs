/*
 * Describes one content section: a data source plus the section kind, held in one of several
 * nullable properties. The extension methods walk a PageRepeatSection's container trees.
 * GetContentContainers returns only the body containers, while GetAllContentSections flattens the
 * RepeatInfo and body containers into an ordered list of leaf ContentSectionDto objects.
 * GetAllContainers and RecursiveGetContentSections are its private helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class ContentSectionDto
    {
        [Obsolete("Not implemented yet")]
        public SectionFilterDescriptionDto SectionFilter { get; set; }

        public EntityDataDto Data { get; set; }

        public TableSectionDto TableSection { get; set; }

        public CardSectionDto CardSection { get; set; }

        public DynGuiSectionDto DynGuiSection { get; set; }

        public PageRepeatSectionDto PageRepeatSection { get; set; }

        public ImageLayoutSectionDto ImageLayoutSection { get; set; }

        [Obsolete("Needs to be finalized in REPORT-99 before going to swagger")]
        public TreeSectionDto TreeSection { get; set; }

        [Obsolete("Not sure if we should expose - but useful for tests")]
        public DebugBoxDto DebugBox { get; set; }
    }

    public static class ContentSectionDtoExtensions
    {
        /// <summary>
        /// the containers that should be rendered - empty if not set.
        /// </summary>
        public static IEnumerable<VerticalContentContainerDto> GetContentContainers(this ContentSectionDto section)
        {
            return section?.PageRepeatSection?.ContentContainers ?? Enumerable.Empty<VerticalContentContainerDto>();
        }

        /// <summary>
        /// A null section or a missing PageRepeatSection gives a new empty list. Example:
        /// RepeatInfo [A with Content c1] and body [B with no content and vertical children C (c2)
        /// and D (c3)] returns [c1, c2, c3].
        /// </summary>
        public static IReadOnlyList<ContentSectionDto> GetAllContentSections(this ContentSectionDto section)
        {
            IEnumerable<VerticalContentContainerDto> allContainers = section.GetAllContainers();
            if(allContainers == null || !allContainers.Any())
            {
                return Enumerable.Empty<ContentSectionDto>().ToList();
            }

            var result = new List<ContentSectionDto>();
            RecursiveGetContentSections(allContainers, result);
            return result;
        }

        /// <summary>
        /// RepeatInfo comes before ContentContainers, and a null array counts as empty, so the
        /// result is never null.
        /// </summary>
        private static IEnumerable<VerticalContentContainerDto> GetAllContainers(this ContentSectionDto section)
        {
            if (section?.PageRepeatSection == null)
            {
                return Enumerable.Empty<VerticalContentContainerDto>();
            }

            IEnumerable<VerticalContentContainerDto> repeatInfoContainers = section.PageRepeatSection.RepeatInfo ?? Enumerable.Empty<VerticalContentContainerDto>();

            IEnumerable<VerticalContentContainerDto> bodyContainers = section.PageRepeatSection.ContentContainers ?? Enumerable.Empty<VerticalContentContainerDto>();

            return repeatInfoContainers.Concat(bodyContainers);
        }

        /// <summary>
        /// Depth-first. A container that has Content adds it and its children are not visited;
        /// otherwise ChildContainers picks which children to descend into. Array elements are read
        /// without a null check.
        /// </summary>
        private static void RecursiveGetContentSections(IEnumerable<ContentContainerBaseDto> contentContainers, List<ContentSectionDto> result)
        {
            foreach (ContentContainerBaseDto container in contentContainers)
            {
                if (container.Content != null)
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
