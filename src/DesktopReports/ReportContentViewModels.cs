/*
 * Groups the four report content view models (PDF, Excel, report level and RDL) into one object.
 * They are received through the constructor and exposed read-only, so they can travel together as
 * a single dependency.
 */
namespace Desktop.Reports
{
	public class ReportContentViewModels
	{
		public ReportContentViewModels(
			PdfReportContentViewModel pdfReportContentViewModel,
			ExcelReportContentViewModel excelReportContentViewModel,
			ReportLevelContentViewModel reportLevelContentViewModel,
            RdlReportContentViewModel rdlReportContentViewModel
		)
		{
			PdfReportContentViewModel = pdfReportContentViewModel;
			ExcelReportContentViewModel = excelReportContentViewModel;
			ReportLevelContentViewModel = reportLevelContentViewModel;
            RdlReportContentViewModel = rdlReportContentViewModel;
		}

		public PdfReportContentViewModel PdfReportContentViewModel { get; }
		public ExcelReportContentViewModel ExcelReportContentViewModel { get; }
		public ReportLevelContentViewModel ReportLevelContentViewModel { get; }
		public RdlReportContentViewModel RdlReportContentViewModel { get; }
	}
}
