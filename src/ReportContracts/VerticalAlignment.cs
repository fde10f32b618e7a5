/*
 * Vertical alignment; Top is zero, so it is stored as empty text.
 */
namespace Reports.Contracts
{
    public enum VerticalAlignment
    {
        Top=0,
        Center,
        Bottom
    }
}
