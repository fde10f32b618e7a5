namespace Frontend.Integration.ExternalDataSources
{
    /// <summary>
    /// The client's registry of external data sources: the registry of Integration.Concepts, under
    /// the name the client's views and commands use.
    /// </summary>
    public interface IExternalDataSourceRegistry : global::Integration.Concepts.ConnectionStatus.IExternalDataSourceRegistry
    {
    }
}
