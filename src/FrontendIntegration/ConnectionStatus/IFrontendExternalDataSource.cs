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

    public static class ExternalDataSourceFeatureExtensions
    {
        /// <summary>
        /// What the source tells of itself as a client data source; a source that is none supports
        /// no feature.
        /// </summary>
        public static bool SupportsFeature(this IExternalDataSource source, ExternalDataSourceFeatures feature)
        {
            return source is IFrontendExternalDataSource frontendSource && frontendSource.SupportsFeature(feature);
        }
    }
}
