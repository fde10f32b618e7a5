/*
 * Both defaults are zero members, so a new layout stores each value as empty text.
 */
namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class ReportLayoutDto
    {
        public EnumStringDto<PaperSize> PaperSize { get; set; } = Contracts.PaperSize.A4;
        public EnumStringDto<PageOrientation> Orientation { get; set; }= PageOrientation.Portrait;
    }
}
