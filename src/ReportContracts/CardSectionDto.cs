/*
 * Card layout: a title, one shared label width, formatting and the ordered card properties.
 */
namespace Reports.Contracts
{
    public class CardSectionDto
    {
        public LabelDto Title { get; set; }
        public WidthStringDto LabelWidth { get; set; }

        public BlockFormattingDto Formatting { get; set; }

        public CardPropertyInfoDto[] Properties { get; set; }
    }
}
