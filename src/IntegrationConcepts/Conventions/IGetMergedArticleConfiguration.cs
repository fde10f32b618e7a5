namespace Integration.Concepts.Conventions
{
    /// <summary>
    /// The merged attribute configuration of articles by their category.
    /// </summary>
    public interface IGetMergedArticleConfiguration : IGetMergedConfiguration
    {
    }
}
