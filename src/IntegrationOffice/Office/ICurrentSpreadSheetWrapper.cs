/*
 * Picks the current spreadsheet backend and returns ISpreadSheet instances for it or for any named
 * target.
 */
namespace Integration.Office
{
    public interface ICurrentSpreadSheetWrapper
    {
        SpreadSheetTarget CurrentTarget { get; set; }
        /// <summary>
        /// The same current target, given as its name.
        /// </summary>
        string CurrentTargetAsString { get; set; }
        ISpreadSheet GetCurrent();
        ISpreadSheet Get(SpreadSheetTarget target);
        ISpreadSheet Get(string target);
    }
}
