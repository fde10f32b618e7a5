using Domain;
using Infrastructure.ORM.Property.Mapper;
using Integration.Concepts.Syncing;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// The built-in IFC article mapping: the article number is the key, matched with the Tag of
    /// the IFC type ("Type:" reads the type, so articles come from types), and the type's Name
    /// fills the article name.
    /// </summary>
    public class DefaultArticleAttributeConfiguration : DefaultAttributeConfiguration
    {
        public DefaultArticleAttributeConfiguration(IConfigurationAttributeDefinitionManager galtenixAttributeManager,
                                                    IItemCache itemCache,
                                                    IItemPropertyMapper<Article> mapper,
                                                    IExternalAttributeManager externalAttributeManager)
            : base(galtenixAttributeManager, "ifc-article", itemCache, BuiltInConfigurationId.IfcArticle)
        {
            AddElement(mapper.GetProperty(x => x.Number).StringId, "Type:Tag", AttributeConfigurationElementDirection.Key);
            AddElement(mapper.GetProperty(x => x.Name).StringId, "Type:Name", AttributeConfigurationElementDirection.ToGaltenix);
            // Runs after every element is added: validation sees only the elements present here.
            BuildAndValidateElements(externalAttributeManager);
        }
    }
}
