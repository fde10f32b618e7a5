/*
 * Two layout directions; Vertical is zero and is the default value.
 */
namespace Reports.Contracts
{
    public enum LayoutOrientation
    {
        Vertical,
        Horizontal
    }
}
