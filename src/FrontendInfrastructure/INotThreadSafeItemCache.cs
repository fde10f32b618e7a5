/*
 * Item cache extended with clearing of a single item of a DbParametricItem type that has a
 * parameterless constructor.
 */
using Domain;
using Infrastructure.ORM;

namespace Frontend.Infrastructure
{
    public interface INotThreadSafeItemCache : IItemCache
    {
        bool ClearItem<TDbItem>(TDbItem item) where TDbItem : DbParametricItem, new();
    }
}
