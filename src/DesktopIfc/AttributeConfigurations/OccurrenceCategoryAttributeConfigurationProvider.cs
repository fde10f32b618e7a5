/*
 * Supplies occurrence attribute configurations grouped by category. It produces the merged
 * configuration used to sync one instance, and the extra database attributes to load, either for a
 * set of instances or for the currently selected category configurations. Valid occurrence
 * configurations come from the occurrence builder and the external occurrence attribute manager.
 * They are cached on first use in two separate fields, and no code in this class clears either
 * cache. The base configuration and the single applicable configuration are both the IFC
 * configuration provider's current occurrence configuration.
 */
using System.Collections.Generic;
using System.Linq;
using Frontend.Integration.AttributeConfiguration;
using Infrastructure.Extensions;
using Infrastructure.ORM.Attribute;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Configurations.Providers;
using Integration.Ifc;

namespace Desktop.Ifc.AttributeConfigurations
{
    public class OccurrenceCategoryAttributeConfigurationProvider : CategoryAttributeConfigurationProvider, IGetMergedConfiguration, IOccurrenceCategoryAttributeConfigurationProvider
    {
        private readonly ICategoryConfigurationGroupFactory groupFactory;
        private readonly IIfcConfigurationProvider ifcConfigurationProvider;
        private readonly IExternalOccurrenceAttributeManager occurrenceAttributeManager;
        private readonly IOccurrenceAttributeConfigurationBuilder occurrenceConfigurationBuilder;

        public OccurrenceCategoryAttributeConfigurationProvider(ICategoryUserPreferenceProvider userPreferenceProvider, ICategoryConfigurationGroupFactory groupFactory, IOccurrenceAttributeConfigurationBuilder occurrenceConfigurationBuilder,
            IIfcConfigurationProvider ifcConfigurationProvider, IExternalOccurrenceAttributeManager occurrenceAttributeManager) : base(userPreferenceProvider, groupFactory)

        {
            this.groupFactory = groupFactory;
            this.ifcConfigurationProvider = ifcConfigurationProvider;
            this.occurrenceAttributeManager = occurrenceAttributeManager;
            this.occurrenceConfigurationBuilder = occurrenceConfigurationBuilder;
        }

        /// <summary>
        /// Hands the base class's syncing logic the cached list of all valid occurrence
        /// configurations together with the occurrence builder.
        /// </summary>
        public IAttributeConfigurationExtended GetMergedConfiguration(IHaveCategory instance)
        {
            return GetAttributeConfigurationForSyncing(instance, AllOccurrenceConfigurations(), occurrenceConfigurationBuilder);
        }

        public IEnumerable<DbAttributeDefinition> GetAdditionalAttributesToLoad(IEnumerable<IHaveCategory> ifcInstances)
        {
            // Keeps base configurations (empty ApplicableTo) plus any configuration matching at
            // least one instance, so configurations for categories absent from the set are left
            // out. An empty instance set keeps only base configurations.
            var configs = AllOccurrenceConfigurations().Where(config => IsBaseConfig(config) || ConfigAppliesToAtLeastOneInstance(ifcInstances, config)).ToList();
            var attributes = new List<IAttributeConfigurationExtended>();

            var groups = groupFactory.Build(configs).ToList();
            // First throws InvalidOperationException when no group has a null or empty Categories.
            var baseConfigGroup = groups.First(g => g.Categories == null || !g.Categories.Any());
            // The builder chooses from the base group's configurations using its
            // last-used-or-default rule, as the configuration managers above do for selection.
            attributes.AddRange(occurrenceConfigurationBuilder.GetLastUsedOrDefaultBaseConfigurations(baseConfigGroup.AllConfigurations));
            // A group contributes only when GetCurrentConfigurationIfSubConfig returns a
            // configuration; nulls are dropped before merging.
            attributes.AddRange(groups.Select(g => g.GetCurrentConfigurationIfSubConfig()).Where(c => c != null));

            // Null attributes in the merged result are removed. Duplicates are kept here, unlike
            // the parameterless overload, which applies Distinct.
            return occurrenceConfigurationBuilder.MergeConfigs(attributes).AllGaltenixDbAttributes.IgnoreNulls().ToList();
        }

        public IEnumerable<DbAttributeDefinition> GetAdditionalAttributesToLoad()
        {
            // Flattens the attributes of each group's selected configuration and removes
            // duplicates with Distinct, which uses DbAttributeDefinition's own equality.
            return SelectedCategoryConfigurations().SelectMany(c => c.AllGaltenixDbAttributes).Distinct();
        }

        public IEnumerable<IAttributeConfigurationPersisted> GetApplicableConfigurations(IEnumerable<IHaveCategory> categoryOwners)
        {
            // The category owners are not used: the result is always a one-element list holding
            // the current occurrence configuration. The cast throws if that configuration is not
            // persisted.
            return new List<IAttributeConfigurationPersisted> { (IAttributeConfigurationPersisted)ifcConfigurationProvider.GetCurrentOccurrenceAttributeConfiguration() };
        }

        protected override IAttributeConfigurationExtended GetBaseAttributeConfiguration()
        {
            // Throws InvalidCastException if the current configuration is not
            // IAttributeConfigurationExtended.
            return (IAttributeConfigurationExtended)ifcConfigurationProvider.GetCurrentOccurrenceAttributeConfiguration();
        }

        private static bool ConfigAppliesToAtLeastOneInstance(IEnumerable<IHaveCategory> ifcInstances, IAttributeConfigurationPersisted config)
        {
            // Any match type other than None counts, so partial matches are included. An empty
            // instance set never matches.
            return ifcInstances.Any(ifcInstance => config.IsMatch(ifcInstance) != ConfigApplicableMatchType.None);
        }

        private static bool IsBaseConfig(IAttributeConfigurationPersisted config)
        {
            // An empty ApplicableTo marks a base configuration. Any throws ArgumentNullException
            // if ApplicableTo is null.
            return !config.ApplicableTo.Any();
        }

        #region Occurrence

        /// <summary>
        /// Null until first use; after that it is filled once and never reassigned in this class.
        /// </summary>
        private List<IAttributeConfigurationPersisted> occurrenceAttributeConfigurations;

        private IEnumerable<IAttributeConfigurationPersisted> AllOccurrenceConfigurations()
        {
            if (occurrenceAttributeConfigurations == null)
            {
                occurrenceAttributeConfigurations = occurrenceConfigurationBuilder.AllValidConfigurations(occurrenceAttributeManager);
            }

            return occurrenceAttributeConfigurations;
        }

        #endregion

        #region Categories selected 

        /// <summary>
        /// Holds a deferred query rather than a list, so GetCurrentConfigurationIfSubConfig runs
        /// again on each enumeration and returns the groups' selections at that time.
        /// </summary>
        private IEnumerable<IAttributeConfigurationExtended> selectedCategoryConfigurations;

        private IEnumerable<IAttributeConfigurationExtended> SelectedCategoryConfigurations()
        {
            if (selectedCategoryConfigurations == null)
            {
                // Asks the builder again instead of reusing occurrenceAttributeConfigurations, so
                // the two caches can be filled at different times.
                var configurations = occurrenceConfigurationBuilder.AllValidConfigurations(occurrenceAttributeManager);
                var groups = groupFactory.Build(configurations);
                selectedCategoryConfigurations = groups.Select(config => config.GetCurrentConfigurationIfSubConfig()).IgnoreNulls();
            }
            return selectedCategoryConfigurations;
        }

        #endregion
    }
}
