using Integration.Concepts.ExternalDataSources;

namespace Frontend.Integration.ConnectionStatus
{
    /// <summary>
    /// A data source the client shows: it tells which of the client's features it supports.
    /// </summary>
    public interface IFrontendExternalDataSource : IExternalDataSource
    {
        bool SupportsFeature(ExternalDataSourceFeatures feature);
    }
}
