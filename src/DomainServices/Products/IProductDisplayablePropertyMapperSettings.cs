namespace Domain.Services.Products
{
    /// <summary>
    /// The settings of the product's displayable properties, taken by the product commands; no
    /// first-commit file calls a member of them.
    /// </summary>
    public interface IProductDisplayablePropertyMapperSettings
    {
    }

    /// <summary>The program's <see cref="IProductDisplayablePropertyMapperSettings"/>.</summary>
    public class ProductDisplayablePropertyMapperSettings : IProductDisplayablePropertyMapperSettings
    {
    }
}
