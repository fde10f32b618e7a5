/*
 * Builds the menu of article attribute configurations: one checkable item per configuration from
 * the configuration manager, with the current one checked. Admins also get an
 * AttributeConfigurationMenuItemViewModel and an edit entry that is given the lazy dialog opener.
 * Checking an item makes it the manager's configuration and tells the current IFC data source that
 * its connection changed. A change to article configurations reported by the edit entry clears the
 * manager's cache and sends the same notice. Each rebuild detaches the selection handler from the
 * previous configuration items before creating new ones.
 */
using System.Collections.Generic;
using System.Linq;
using Desktop.Common.AttributeConfiguration;
using Desktop.Common.Toolbar.Controls;
using Frontend.Controls.WPF;
using Frontend.Infrastructure.Commands;
using Frontend.Integration.ExternalDataSources;
using Infrastructure.Extensions;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Ifc;
using Integration.Ifc.Configuration;
using Domain;
using Languages;

namespace Desktop.Ifc.AttributeConfigurations
{
    public class ArticleIfcConfigurationsMenuItemProvider : MenuItemProviderBase
    {
        private readonly IArticleConfigurationManager configurationManager;
        private readonly IExternalDataSourceRegistry dataSourceRegistry;
        private readonly IUserPermission userPermission;
        private readonly System.Lazy<IOpenIfcConfigurationDialog> openConfigurationDialog;
        private readonly IErrorPresenter errorPresenter;
        /// <summary>
        /// Kept so that the next GetMenuItems call can detach handlers from the items it replaces.
        /// </summary>
        private IList<object> menuItems;
        public override bool CanBeVisible => true;

        public override bool IsEnabled => true;

        public ArticleIfcConfigurationsMenuItemProvider(IArticleConfigurationManager configurationManager, IExternalDataSourceRegistry dataSourceRegistry, IUserPermission userPermission, System.Lazy<IOpenIfcConfigurationDialog> openConfigurationDialog, IErrorPresenter errorPresenter)
        {
            this.configurationManager = configurationManager;
            this.dataSourceRegistry = dataSourceRegistry;
            this.userPermission = userPermission;
            this.openConfigurationDialog = openConfigurationDialog;
            this.errorPresenter = errorPresenter;
        }

        protected override IList<object> GetMenuItems()
        {
            if (menuItems != null)
            {
                // Only non-separator items carry an event, so separators are filtered out before
                // unsubscribing.
                menuItems.Where(vm => vm is ArticleIfcConfigurationViewModel).Cast<ArticleIfcConfigurationViewModel>().Where(vm => !vm.IsSeparator).ForEach(vm => vm.ConfigurationSelectedChanged -= OnConfigurationIsSelected);
            }
            
            menuItems = new List<object>();

            // Read once, before the loop. Items are checked by reference equality with it, so when
            // the manager returns null no item is checked.
            var selectedConfiguration = configurationManager.GetConfiguration();
            configurationManager.GetAllConfigurations().ForEach(config =>
            {
                var vm = new ArticleIfcConfigurationViewModel(config, errorPresenter, config == selectedConfiguration);
                vm.ConfigurationSelectedChanged += OnConfigurationIsSelected;
                menuItems.Add(vm);
            });

            // The admin entries are appended only for admins, after all configuration items.
            if (userPermission.IsAdmin)
            {
                menuItems.Add(new AttributeConfigurationMenuItemViewModel());

                var manageConfigs = new EditIfcConfigurationViewModel(IfcConfigurationType.ArticleData, openConfigurationDialog);

                manageConfigs.ConfigurationsChanged += OnConfigurationsChanged;
                menuItems.Add(manageConfigs);
            }

            return menuItems;
        }

        private void OnConfigurationIsSelected(IAttributeConfiguration configuration, bool selected)
        {

            // Unchecking an item does nothing; only a selection changes the configuration.
            if (selected)
            {
                // The manager is updated before the data source is notified, so listeners see the
                // new configuration. If the current source is not an IIfcDataSource, no notice is
                // sent.
                configurationManager.SetConfiguration(configuration);
                (dataSourceRegistry.GetCurrent() as IIfcDataSource)?.FireConnectionChanged();
            }
        }

        private void OnConfigurationsChanged(IfcConfigurationType configurationType)
        {
            // Changes to other configuration types are ignored.
            if(configurationType != IfcConfigurationType.ArticleData) return;
            configurationManager.InvalidateCachedAttributeConfigurations();
            (dataSourceRegistry.GetCurrent() as IIfcDataSource)?.FireConnectionChanged();
        }

    }
}
