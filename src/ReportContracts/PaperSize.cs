/*
 * Paper formats; A4 is zero and is the ReportLayoutDto default.
 */
namespace Reports.Contracts
{
    public enum PaperSize
    {
        A4,
        A3,
        Ledger,
        Letter,
        Tabloid,
    }
}
