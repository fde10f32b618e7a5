/*
 * Front page built from its own header, footer and rows of labeled property values.
 */
namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class FrontPageDto
    {
        public HeaderDto Header { get; set; }

        public HFPropertyInfoDto[] Rows { get; set; }

        public FooterDto Footer { get; set; }
    }
}
