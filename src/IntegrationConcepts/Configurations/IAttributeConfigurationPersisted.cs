using System.Collections.Generic;
using Domain;
using Infrastructure.ORM;
using Integration.Concepts.Syncing;

namespace Integration.Concepts.Configurations
{
    /// <summary>
    /// A configuration as stored (table external_app_configuration), editable and rebuilt
    /// against an application's attributes.
    /// </summary>
    public interface IAttributeConfigurationPersisted : IAttributeConfigurationExtended
    {
        new string Name { get; set; }

        new string Type { get; set; }

        new bool IsDefault { get; set; }

        new bool IsReadOnly { get; set; }

        bool AvailableToUsers { get; set; }

        bool NeedsKey { get; set; }

        string[] DbApplicableTo { get; set; }

        new IIdentifierCollection ApplicableTo { get; set; }

        bool IsModified { get; }

        new IList<IAttributeConfigurationElement> Elements { get; set; }

        List<IExternalAttributeDefinition> NotLinkedModelElements { get; }

        IConfigurationAttributeDefinitionManager GaltenixConfigAttributeManager { get; set; }

        bool GetIsAvailableToCurrentUser(IUserPermission currentUser);

        IAttributeConfigurationElement CreateNewElement(IAttributeDefinition forGaltenixAttribute);

        void CopyElementsFrom(IList<IAttributeConfigurationElement> elements, IAttributeConfigurationElementPersister elementPersister);

        void ReBuild(IExternalAttributeManager manager);

        void BuildAndValidateElements(IExternalAttributeManager manager);

        void SetGaltenixAttributeToNewElement(IAttributeDefinition attributeDefinition, IAttributeConfigurationElement element);
    }
}
