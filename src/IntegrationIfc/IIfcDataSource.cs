using System.Threading;
using System.Threading.Tasks;
using Integration.Concepts.ExternalDataSources;

namespace Integration.Ifc
{
    /// <summary>
    /// An external data source over an IFC model. Listeners of the connection are told again when
    /// the model's configurations change, so they reload as after a new connection.
    /// </summary>
    public interface IIfcDataSource : IExternalDataSource
    {
        void FireConnectionChanged();

        Task FireConnectionChangedAsync(CancellationToken cancellationToken);
    }
}
