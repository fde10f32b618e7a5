/*
 * Declares an empty class, so only its type carries meaning.
 */
namespace Desktop.Reports.Events
{
    public class SaveReportEvent
    {
    }
}
