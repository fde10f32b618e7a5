namespace Integration.Concepts
{
    /// <summary>
    /// The attributes an external application offers for articles.
    /// </summary>
    public interface IExternalArticleAttributeManager : IExternalAttributeManager
    {
    }
}
