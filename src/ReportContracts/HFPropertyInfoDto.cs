/*
 * One header or footer entry: a label and the property to show. Data type, display style and
 * alignment are enum strings whose zero members are stored as empty text.
 */
namespace Reports.Contracts
{
    [Newtonsoft.Json.JsonObjectAttribute]
    public class HFPropertyInfoDto
    {
        public LanguageStringDto Label { get; set; }

        public DataStringDto PropertyId { get; set; }

        public EnumStringDto<DataType> DataType { get; set; }

        public EnumStringDto<DisplayStyle> DisplayStyle { get; set; }

        public EnumStringDto<HorizontalAlignment> HorizontalAlignment { get; set; }

    }
}
