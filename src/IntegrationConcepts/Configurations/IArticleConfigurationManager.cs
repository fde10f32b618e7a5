namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The attribute configurations of articles and the one in use.
    /// </summary>
    public interface IArticleConfigurationManager : IConfigurationManager
    {
    }
}
