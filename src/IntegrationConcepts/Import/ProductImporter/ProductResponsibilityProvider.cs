/*
 * Gives the base class a delegate that reads the user's writable product responsibilities when
 * invoked, along with the item cache.
 */
using Domain;

namespace Integration.Concepts.Import.ProductImporter
{
    public class ProductResponsibilityProvider : ResponsibilityProviderBase<Product>, IProductResponsibilityProvider
    {
        public ProductResponsibilityProvider(IUserResponsibilities userResponsibilities, IItemCache itemCache)
            : base(() => userResponsibilities.WritableResponsibilitiesForProducts, itemCache)
        {
        }
    }
}
