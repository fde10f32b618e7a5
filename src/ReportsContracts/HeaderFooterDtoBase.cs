/*
 * Describes the JSON shape of a report header or footer: a height and an array of columns. Each
 * column has a width, a vertical alignment and an array of rows, and each row pairs a label with a
 * property id, a data type, a display style and a horizontal alignment.
 */
using Newtonsoft.Json;

namespace Reports.Contracts
{
    /// <summary>
    /// JsonObject makes Newtonsoft.Json write each subclass as a JSON object of its public
    /// properties.
    /// </summary>
    [JsonObject]
    public abstract class HeaderFooterDtoBase
    {
        public HeightStringDto Height { get; set; }
        public HFColumnDto[] Columns { get; set; }
    }

    [JsonObject]
    public class HFColumnDto
    {
        public WidthStringDto Width { get; set; }
        public HFPropertyInfoDto[] Rows { get; set; }
        
        public EnumStringDto<VerticalAlignment> VerticalAlignment { get; set; }
    }

    [JsonObject]
    public class HFPropertyInfoDto
    {
        public LanguageStringDto Label { get; set; }
        /// <summary>
        /// The property id names the data value that this row shows.
        /// </summary>
        public DataStringDto PropertyId { get; set; }
        public EnumStringDto<DataType> DataType { get; set; }
        public EnumStringDto<DisplayStyle> DisplayStyle { get; set; }
        public EnumStringDto<HorizontalAlignment> HorizontalAlignment { get; set; }
    }

    public enum HFBorder
    {
        None,
        Top,
        Bottom
    }
}
