using Infrastructure.ORM.Persistence;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// Writes configuration elements through the ORM persister of AttributeConfigurationElement;
    /// an element of another kind is not stored.
    /// </summary>
    public class AttributeConfigurationElementPersister : IAttributeConfigurationElementPersister
    {
        private readonly IDbItemPersisterFactory persisterFactory;

        public AttributeConfigurationElementPersister(IDbItemPersisterFactory persisterFactory)
        {
            this.persisterFactory = persisterFactory;
        }

        public bool Save(IAttributeConfigurationElement element)
        {
            return element is AttributeConfigurationElement stored && persisterFactory.Get<AttributeConfigurationElement>().Save(stored);
        }

        public bool Delete(IAttributeConfigurationElement element)
        {
            return element is AttributeConfigurationElement stored && persisterFactory.Get<AttributeConfigurationElement>().Delete(stored);
        }
    }
}
