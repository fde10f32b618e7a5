/*
 * Aggregate kinds for a table column; None is zero, stored as empty text.
 */
namespace Reports.Contracts
{
    public enum AggregateType
    {
        None,
        Sum,
        Count,
    }
}
