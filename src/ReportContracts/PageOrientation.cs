/*
 * Page orientation; Portrait is zero and is the ReportLayoutDto default.
 */
namespace Reports.Contracts
{
    public enum PageOrientation
    {
        Portrait,
        Landscape
    }
}
