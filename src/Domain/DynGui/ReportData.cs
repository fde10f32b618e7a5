namespace Domain.DynGui
{
    /// <summary>A value a report's DynGui field holds while the report is set up.</summary>
    public class ReportData : DynGuiData
    {
        public Report Report { get; set; }
    }
}
