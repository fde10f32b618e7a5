/*
 * Exposes the text of an enum-backed DTO without naming its generic type.
 */
namespace Reports.Contracts
{
    public interface IEnumStringDto
    {
        string Value { get; }
    }
}
