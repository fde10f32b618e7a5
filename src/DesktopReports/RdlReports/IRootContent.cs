/*
 * Top-level report content whose edits are written back by Save.
 */
namespace Desktop.Reports.RdlReports
{
    internal interface IRootContent
    {
        void Save();
    }
}
