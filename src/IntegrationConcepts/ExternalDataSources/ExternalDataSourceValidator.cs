namespace Integration.Concepts.ExternalDataSources
{
    /// <summary>
    /// A data source hands out handlers only while it is connected: a disconnected source has no
    /// items to match.
    /// </summary>
    public class ExternalDataSourceValidator : IExternalDataSourceValidator
    {
        public bool Validate(IExternalDataSource dataSource)
        {
            return dataSource != null && dataSource.IsConnected;
        }
    }
}
