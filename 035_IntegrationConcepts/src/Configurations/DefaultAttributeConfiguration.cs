using Domain;
using Integration.Concepts.Syncing;
using Languages;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// A configuration built in code for one type: never stored, read-only, offered to every user
    /// and taken when no stored configuration is the default. Subclasses add their elements and
    /// then call BuildAndValidateElements.
    /// </summary>
    public abstract class DefaultAttributeConfiguration : AttributeConfiguration
    {
        protected DefaultAttributeConfiguration(IConfigurationAttributeDefinitionManager galtenixAttributeManager, string type, IItemCache itemCache, BuiltInConfigurationId id)
        {
            ItemCache = itemCache;
            GaltenixConfigAttributeManager = galtenixAttributeManager;
            Id = (int)id;
            Type = type;
            Name = Language.GetLang("LANG_DEFAULT");
            AvailableToUsers = true;
            IsReadOnly = true;
        }

        protected IItemCache ItemCache { get; }

        /// <summary>
        /// Maps the database attribute <paramref name="galtenixId"/> to the external attribute
        /// <paramref name="externalId"/>; both are resolved when the configuration is built.
        /// </summary>
        protected AttributeConfigurationElementWrapper AddElement(string galtenixId, string externalId, AttributeConfigurationElementDirection direction)
        {
            var element = new AttributeConfigurationElement
            {
                GaltenixAttributeId = galtenixId,
                ExternalAttributeId = externalId,
                Direction = direction,
                Configuration = Id,
                IsReadOnly = true
            };
            Elements.Add(element);
            return new AttributeConfigurationElementWrapper(element);
        }
    }
}
