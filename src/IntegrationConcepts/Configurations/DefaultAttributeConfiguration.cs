using System.Linq;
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
        /// After the flags of the stored configurations changed: this one is the default while no
        /// stored configuration of its type is; it stays offered to every user.
        /// </summary>
        public void UpdateDefaultAndAvailableStatus()
        {
            IsDefault = !ItemCache.Items<AttributeConfiguration>().Any(configuration => configuration.Type == Type && configuration.IsDefault);
            AvailableToUsers = true;
        }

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
