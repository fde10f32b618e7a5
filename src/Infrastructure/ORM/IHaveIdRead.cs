namespace Infrastructure.ORM
{
    /// <summary>
    /// An item whose id can be read.
    /// </summary>
    public interface IHaveIdRead<out TId>
    {
        TId Id { get; }
    }
}
