/*
 * Content box holding a message, a background color and a fixed width and height.
 */
namespace Reports.Contracts
{
    public class DebugBoxDto
    {
        public string Message { get; set; }

        public ColorStringDto BackgroundColor { get; set; }

        public WidthStringDto Width { get; set; }

        public HeightStringDto Height { get; set; }
    }
}
