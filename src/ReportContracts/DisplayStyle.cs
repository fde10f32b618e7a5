/*
 * Text styles; None is zero and is stored as empty text.
 */
namespace Reports.Contracts
{
    public enum DisplayStyle
    {
        None = 0,
        Header1,
        Header2,
        Strong,
        Emphasis
    }
}
