namespace Desktop.Common.Reports
{
    /// <summary>
    /// The outcome of a report run on the report server: the address of the produced document, or
    /// an error and its message.
    /// </summary>
    public class ReportResult
    {
        public string Url { get; set; }

        public bool Error { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>True once the server's answer has been read to its end.</summary>
        public bool EndOfStream { get; set; }
    }
}
