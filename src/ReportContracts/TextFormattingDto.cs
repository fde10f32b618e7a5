/*
 * Text formatting: color, size, and nullable bold, italic and underline flags, so null can differ
 * from false.
 */
namespace Reports.Contracts
{
    public class TextFormattingDto
    {
        public ColorStringDto FontColor { get; set; }

        public HeightStringDto FontSize { get; set; }

        public bool? Bold { get; set; }

        public bool? Italic { get; set; }

        public bool? Underline { get; set; }
    }
}
