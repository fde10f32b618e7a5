namespace Domain
{
    /// <summary>A product offered for an article.</summary>
    public interface IProduct
    {
        int Id { get; }
    }
}
