/*
 * Declares reads of an attribute configuration, either for one categorised instance or overall,
 * plus attribute definitions and a check for multiple configurations in use.
 */
namespace Integration.Concepts
{
    using global::Infrastructure.ORM.Attribute;
    using System;
    using System.Collections.Generic;

    public interface IMergedConfigurationService
    {
        IAttributeConfigurationExtended GetMergedConfiguration(IHaveCategory instance);
        IAttributeConfigurationExtended GetMergedConfiguration();
        IEnumerable<DbAttributeDefinition> GetMergedConfigurationGaltenixAttributes();
        Boolean HasMultipleConfigsInUse();
    }
}
