using System.Collections.Generic;

namespace Integration.Concepts
{
    /// <summary>
    /// The attributes an external application offers for one kind of item.
    /// </summary>
    public interface IExternalAttributeManager
    {
        /// <summary>
        /// Whether a missing attribute can be created in the external application.
        /// </summary>
        bool SupportsAttributeCreation { get; }

        IEnumerable<IExternalAttributeDefinition> GetAllExternalAttributeDefinitions();

        /// <summary>
        /// Called for a configured element whose external attribute the application does not
        /// offer.
        /// </summary>
        void HandleNotFoundExternalAttribute(IAttributeConfigurationElement element);
    }

    /// <summary>
    /// An attribute manager that can limit its attributes to some categories of items.
    /// </summary>
    public interface IFilterExternalAttributeManager : IExternalAttributeManager
    {
        void SetFilter(IList<string> categories);
    }
}
