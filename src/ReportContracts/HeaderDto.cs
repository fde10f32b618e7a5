/*
 * Header with a border choice; the default HFBorder.None is stored as empty text.
 */
namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class HeaderDto : HeaderFooterDtoBase
    {
        public EnumStringDto<HFBorder> Border { get; set; } = HFBorder.None;
    }
}
