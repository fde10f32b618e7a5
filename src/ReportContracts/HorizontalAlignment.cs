/*
 * Horizontal alignment; Left is zero, so its text form is empty.
 */
namespace Reports.Contracts
{
    public enum HorizontalAlignment
    {
        Left=0,
        Center,
        Right,
    }
}
