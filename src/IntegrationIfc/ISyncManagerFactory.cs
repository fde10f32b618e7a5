using Infrastructure.ORM;
using Integration.Concepts;
using Integration.Concepts.Model;

namespace Integration.Ifc
{
    /// <summary>
    /// Makes a sync manager for one attribute configuration and the data source it syncs with.
    /// </summary>
    public interface ISyncManagerFactory<TManager, TDbItem, TExternalElement>
        where TDbItem : IParametricItem
        where TExternalElement : IExternalItem
    {
        TManager Create(IAttributeConfiguration configuration, string externalDataSourceName);
    }
}
