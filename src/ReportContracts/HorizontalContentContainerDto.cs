/*
 * Adds a vertical alignment and a width to the shared container fields.
 */
namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class HorizontalContentContainerDto : ContentContainerBaseDto
    {
        public EnumStringDto<VerticalAlignment> VerticalAlignment { get; set; }

        public WidthStringDto Width { get; set; }
    }
}
