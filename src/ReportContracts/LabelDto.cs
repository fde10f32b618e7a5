/*
 * LabelDto holds text, a named style and block formatting. InlineLabelDto keeps only text and
 * text-level formatting, for prefix, suffix and aggregate labels.
 */
using Reports.Contracts;
using Newtonsoft.Json.Linq;

namespace Reports.Contracts
{
    public class LabelDto
    {
        public LanguageStringDto Value { get; set; }

        public EnumStringDto<DisplayStyle> LabelStyle { get; set; }

        public BlockFormattingDto Formatting { get; set; }
    }

    public class InlineLabelDto
    {
        public LanguageStringDto Value { get; set; }

        public TextFormattingDto Formatting { get; set; }
    }
}
