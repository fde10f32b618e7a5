/*
 * Header and footer border line; None, the default, is zero.
 */
namespace Reports.Contracts
{
    public enum HFBorder 
    { 
        None, 
        Top, 
        Bottom 
    }
}
