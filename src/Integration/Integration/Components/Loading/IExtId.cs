/*
 * External identifier contract: a string Value plus an emptiness test.
 */
namespace Integration.Concepts.Components.Loading
{
    public interface IExtId
    {
        bool IsEmpty();

        string Value { get; }
    }
}
