using System.Collections.Generic;
using Domain;

namespace Integration.Concepts.Import.ProductImporter
{
    public interface IProductResponsibilityProvider
    {
        IEnumerable<Responsibility> GetWritableResponsibilitiesForCurrentUser();
    }
}
