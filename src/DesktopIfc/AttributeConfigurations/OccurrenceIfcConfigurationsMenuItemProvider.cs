namespace Desktop.Ifc.AttributeConfigurations
{
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Threading;
   using System.Threading.Tasks;

   using Desktop.Common.AttributeConfiguration;
   using Desktop.Common.Toolbar.Controls;

   using Domain;

   using Frontend.Controls.WPF;
   using Frontend.Integration.ExternalDataSources;

   using Infrastructure.Extensions;

   using Integration.Concepts.Configurations;
   using Integration.Ifc;
   using Integration.Ifc.Configuration;

   /// <summary>
   /// The ifc configurations menu item provider.
   /// </summary>
   public class OccurrenceIfcConfigurationsMenuItemProvider : MenuItemProviderBase
   {
      /// <summary>
      /// The configuration provider.
      /// </summary>
      private readonly IOccurrenceConfigurationManager configurationProvider;

      /// <summary>
      /// The data source registry.
      /// </summary>
      private readonly IExternalDataSourceRegistry dataSourceRegistry;

      /// <summary>
      /// The user permission.
      /// </summary>
      private readonly IUserPermission userPermission;

      /// <summary>
      /// The open configuration dialog.
      /// </summary>
      private readonly Lazy<IOpenIfcConfigurationDialog> openConfigurationDialog;

      /// <summary>
      /// The error presenter.
      /// </summary>
      private readonly IErrorPresenter errorPresenter;

      /// <summary>
      /// The menu items.
      /// </summary>
      private IList<object> menuItems;

      /// <summary>
      /// Initializes a new instance of the <see cref="OccurrenceIfcConfigurationsMenuItemProvider"/> class.
      /// </summary>
      /// <param name="configurationProvider">
      /// The configuration provider.
      /// </param>
      /// <param name="dataSourceRegistry">
      /// The data source registry.
      /// </param>
      /// <param name="userPermission">
      /// The user permission.
      /// </param>
      /// <param name="openConfigurationDialog">
      /// The open configuration dialog.
      /// </param>
      /// <param name="errorPresenter">
      /// The error presenter.
      /// </param>
      public OccurrenceIfcConfigurationsMenuItemProvider(IOccurrenceConfigurationManager configurationProvider, IExternalDataSourceRegistry dataSourceRegistry, IUserPermission userPermission, Lazy<IOpenIfcConfigurationDialog> openConfigurationDialog, IErrorPresenter errorPresenter)
      {
         this.configurationProvider = configurationProvider;
         this.dataSourceRegistry = dataSourceRegistry;
         this.userPermission = userPermission;
         this.openConfigurationDialog = openConfigurationDialog;
         this.errorPresenter = errorPresenter;
      }

      /// <summary>
      /// Gets a value indicating whether can be visible.
      /// </summary>
      public override bool CanBeVisible => true;

      /// <summary>
      /// Gets a value indicating whether is enabled.
      /// </summary>
      public override bool IsEnabled => true;

      /// <summary>
      /// The get menu items internal async.
      /// </summary>
      /// <param name="cancellationToken">
      /// The cancellation token.
      /// </param>
      /// <returns>
      /// The <see cref="Task"/>.
      /// </returns>
      protected override IList<object> GetMenuItems()
      {
         // Unsubscribe all configurations
         foreach (var attributeConfigurationVm in (this.menuItems?.Where(vm => vm is AttributeConfigurationMenuItemViewModel).Cast<AttributeConfigurationMenuItemViewModel>().Where(vm => !vm.IsSeparator)).EmptyIfNull())
         {
            // Handlers from the previous build are detached first. Otherwise, once the items are
            // rebuilt, the old items would still call back into this provider. With no earlier
            // build the list is null and EmptyIfNull turns this into an empty loop.
            attributeConfigurationVm.ConfigurationSelectedChanged -= this.OnConfigurationIsSelectedAsync;
         }

         // A fresh list is built on every call, so the menu always reflects the latest result of
         // GetAllConfigurations. If there are no configurations, only the admin items remain, or
         // nothing at all.
         this.menuItems = new List<object>();
         var currentConfiguration = this.configurationProvider.GetConfiguration();
         foreach (var configuration in this.configurationProvider.GetAllConfigurations())
         {
            // The current set is matched by reference, not by value, so an equal copy of it would
            // not be shown as checked.
            var item = new AttributeConfigurationMenuItemViewModel(configuration, this.errorPresenter, ReferenceEquals(configuration, currentConfiguration));
            item.ConfigurationSelectedChanged += this.OnConfigurationIsSelectedAsync;
            this.menuItems.Add(item);
         }

         if (this.userPermission.IsAdmin)
         {
            // The parameterless item acts as the separator between the sets and the edit entry. It
            // is skipped during unsubscription because it has no handler.
            this.menuItems.Add(new AttributeConfigurationMenuItemViewModel());
            var editConfigItem = new EditIfcConfigurationViewModel(IfcConfigurationType.Occurrence, this.openConfigurationDialog);
            // This handler is not detached on rebuild. The old edit item is dropped along with the
            // old list.
            editConfigItem.ConfigurationsChanged += this.OnConfigurationsChangedAsync;
            this.menuItems.Add(editConfigItem);
         }

         return this.menuItems;
      }

      /// <summary>
      /// The on configuration is selected async.
      /// </summary>
      /// <param name="configuration">The selected configuration</param>
      /// <param name="selected">The select status of the configuration.</param>
      /// <param name="cancellationToken">The cancellation token</param>
      /// <returns>The awaitable task</returns>
      private async Task OnConfigurationIsSelectedAsync(IAttributeConfigurationPersisted configuration, bool selected, CancellationToken cancellationToken)
      {
         // Deselection events are ignored. Only the newly selected set triggers a change and a
         // reload.
         if (!selected)
         {
            return;
         }

         this.configurationProvider.SetConfiguration(configuration);
         // The active set is stored before the reload is fired, so the reload reads the new set.
         // The cast gives null when the current source is not an IIfcDataSource.
         await (this.dataSourceRegistry.GetCurrent() as IIfcDataSource).FireConnectionChangedAsync(cancellationToken);
      }

      /// <summary>
      /// The on configurations changed async.
      /// </summary>
      /// <param name="configurationType">The configuration type which got changed</param>
      /// <param name="cancellationToken">The cancellation token</param>
      /// <returns>The awaitable task</returns>
      private async Task OnConfigurationsChangedAsync(IfcConfigurationType configurationType, CancellationToken cancellationToken)
      {
         // The edit event carries a type. Edits to other kinds of sets do not reload the data
         // source here.
         if (configurationType != IfcConfigurationType.Occurrence)
         {
            return;
         }

         // The cache is invalidated before the reload, so the reload sees the sets as saved by the
         // dialog.
         this.configurationProvider.InvalidateCachedAttributeConfigurations();
         await (this.dataSourceRegistry.GetCurrent() as IIfcDataSource).FireConnectionChangedAsync(cancellationToken);
      }
   }
}
