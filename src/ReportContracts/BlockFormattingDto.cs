/*
 * Adds paragraph-level settings to text formatting: alignment, background color, a flag and a
 * free-text style for each border side, and four margins. The border flags are nullable, so an
 * unset side can be told apart from an explicit false. Margins use HeightStringDto on every side,
 * including left and right.
 */
namespace Reports.Contracts
{
    public class BlockFormattingDto : TextFormattingDto
    {
        public EnumStringDto<HorizontalAlignment> TextAlignment { get; set; }

        public ColorStringDto BackgroundColor { get; set; }

        public bool? BorderTop { get; set; }

        public string BorderTopStyle { get; set; }

        public bool? BorderBottom { get; set; }

        public string BorderBottomStyle { get; set; }

        public bool? BorderLeft { get; set; }

        public string BorderLeftStyle { get; set; }

        public bool? BorderRight { get; set; }

        public string BorderRightStyle { get; set; }

        public HeightStringDto MarginLeft { get; set; }

        public HeightStringDto MarginRight { get; set; }
        public HeightStringDto MarginTop { get; set; }

        public HeightStringDto MarginBottom { get; set; }
    }
}
