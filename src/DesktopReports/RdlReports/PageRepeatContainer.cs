/*
 * Holds the view models of a page-repeat section in two lists, repeat info and vertical
 * containers, filled through the Add methods. Save writes each list back to its own field on the
 * section DTO, keeping only containers marked for inclusion.
 */
using System.Collections.Generic;
using System.Linq;

using Desktop.Reports.Editors;

using Dapper;

using Reports.Contracts;

namespace Desktop.Reports.RdlReports
{
    public class PageRepeatContainer : IRootContent
    {
        private readonly PageRepeatSectionDto pageRepeatSection;

        public PageRepeatContainer(PageRepeatSectionDto pageRepeatSection, ContentSectionViewModel contentSectionVm)
        {
            this.pageRepeatSection = pageRepeatSection;
            ContentSectionVm = contentSectionVm;
            RepeatInfoVms = new List<VerticalContentContainerViewModel>();
            VerticalContainerVms = new List<VerticalContentContainerViewModel>();
        }

        public ContentSectionViewModel ContentSectionVm { get; }

        public IList<VerticalContentContainerViewModel> RepeatInfoVms { get; }

        public IList<VerticalContentContainerViewModel> VerticalContainerVms { get; }

        public void AddRepeatInfoVm(VerticalContentContainerViewModel repeatInfoVm)
        {
            RepeatInfoVms.Add(repeatInfoVm);
        }

        public void AddVerticalContainerVm(VerticalContentContainerViewModel verticalContainerVm)
        {
            VerticalContainerVms.Add(verticalContainerVm);
        }
        
        public void Save()
        {
            pageRepeatSection.RepeatInfo = SaveContentContainers(RepeatInfoVms);
            pageRepeatSection.ContentContainers = SaveContentContainers(VerticalContainerVms);
        }

        private VerticalContentContainerDto[] SaveContentContainers(IList<VerticalContentContainerViewModel> contentContainerVms)
        {
            // An empty list gives an empty array rather than null.
            if (!contentContainerVms.Any()) { return new VerticalContentContainerDto[0]; }

            // Only included containers are saved and returned; each container's Save runs before
            // its ContentContainerCopy is read, so the copy carries the edits. For example, three
            // containers with one excluded yield a two-element array in the original order.
            var contentContainerVmList = contentContainerVms.Where(x => x.Include).AsList();

            foreach (var containerVm in contentContainerVmList)
            {
                containerVm.Save();
            }

            return contentContainerVmList.Select(x => x.ContentContainerCopy).ToArray();
        }
    }
}
