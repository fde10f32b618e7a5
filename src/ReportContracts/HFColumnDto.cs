/*
 * One column of a header or footer, with a width, vertical alignment and stacked property rows.
 */
namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class HFColumnDto
    {
        public WidthStringDto Width { get; set; }

        public HFPropertyInfoDto[] Rows { get; set; }

        public EnumStringDto<VerticalAlignment> VerticalAlignment { get; set; }
    }
}
