/*
 * Wraps a single content section as the report root: its list holds just that section, the content
 * is flagged as not sub-content, and Save forwards to the content view model's Save.
 */
using System.Collections.Generic;

using Desktop.Reports.Editors;

namespace Desktop.Reports.RdlReports
{
    public class ReportContainer : IRootContent
    {
        public ReportContainer(ContentSectionViewModel contentSectionVm)
        {
            ContentSectionVm = contentSectionVm;
            ContentSectionVms = new List<ContentSectionViewModel> { ContentSectionVm };

            ContentSectionVm.ContentVm.SubContent = false;
        }

        public ContentSectionViewModel ContentSectionVm { get; }

        public IList<ContentSectionViewModel> ContentSectionVms { get; }

        public void Save()
        {
            ContentSectionVm.ContentVm.Save();
        }
    }
}
