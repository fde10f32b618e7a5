namespace Domain
{
    /// <summary>Where reports are made and whether the report server mails them (Torvoza.Galtenix.Classes.BaseAppData).</summary>
    public interface IReportSettings
    {
        /// <summary>The report server's servlet address, e.g. http://host:8180/jrxml.</summary>
        string ReportServerName { get; }

        /// <summary>Null when the user did not choose.</summary>
        bool? SendReportByEmail { get; }
    }
}
