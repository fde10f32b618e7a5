namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// An element on an article's dynamic attribute ("dyn_article_...").
    /// </summary>
    public class AttributeConfigurationArticleElement : AttributeConfigurationElement
    {
    }

    /// <summary>
    /// An element on a room data sheet's dynamic attribute ("dyn_rfp_...").
    /// </summary>
    public class AttributeConfigurationRdsElement : AttributeConfigurationElement
    {
    }
}
