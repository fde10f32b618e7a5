namespace Domain.Entities
{
    /// <summary>A picture of a product.</summary>
    public class ProductImage : Image
    {
    }
}
