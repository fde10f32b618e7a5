/*
 * A property reference with optional inline prefix and suffix labels, a data type, a display style
 * and formatting; card values and table columns use it.
 */
namespace Reports.Contracts
{
    public class PropertyDto
    {
        public DataStringDto PropertyId { get; set; }

        public InlineLabelDto PrefixLabel { get; set; }
        public InlineLabelDto SuffixLabel { get; set; }

        public EnumStringDto<DataType> DataType { get; set; }

        public EnumStringDto<DisplayStyle> DisplayStyle { get; set; }

        public BlockFormattingDto Formatting { get; set; }
    }
}
