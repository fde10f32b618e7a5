namespace Integration.Concepts.ExternalDataSources
{
    /// <summary>
    /// Tells whether a data source may hand out its item handlers now.
    /// </summary>
    public interface IExternalDataSourceValidator
    {
        bool Validate(IExternalDataSource dataSource);
    }
}
