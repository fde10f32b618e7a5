/*
 * Image caption placement; None is zero and the section default.
 */
namespace Reports.Contracts
{
    public enum Caption 
    { 
        None, 
        Bottom 
    }
}
