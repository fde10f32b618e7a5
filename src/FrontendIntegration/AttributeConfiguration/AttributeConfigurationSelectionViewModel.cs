/*
 * Backs a settings window where the user picks and edits attribute configurations for articles,
 * occurrences, rooms and systems. The constructor builds one AttributeConfigurationsData per
 * entity kind, depending on the user's rights, and wires the commands to it. Edit commands open
 * AttributeConfigurationEditWindow, then refresh the affected data and restore the earlier
 * sub-group selections by label. Occurrence data also holds category-scoped sub-configuration
 * groups that can be added, re-categorised or deleted. OK writes each selected configuration
 * through its entity's configuration manager. Collections are changed in place, so bindings are
 * kept current by explicit Notify calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AddIns.UI.Views;
using Desktop.Common.AttributeConfiguration;
using Domain;
using Frontend.Controls.WPF;
using Frontend.Infrastructure;
using Frontend.Infrastructure.Commands;
using Frontend.Integration.ExternalDataSources;
using Frontend.WPF.Dialogs;
using Frontend.WPF.ViewModel;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Integration.Concepts.Syntax;
using Languages;

namespace Frontend.Integration.AttributeConfiguration
{
	using AttributeConfiguration = global::Integration.Concepts.Configurations.AttributeConfiguration;
	using UserRight = Domain.PermissionLevel;

	/// <summary>
	/// Each entity kind has four collaborators: a configuration manager used only when saving, plus
	/// an attribute manager, a definition manager and a builder that go into its
	/// AttributeConfigurationsData.
	/// </summary>
	public sealed class AttributeConfigurationSelectionViewModel : ViewModelBase
	{
		/// <summary>
		/// The configuration manager only receives the chosen configuration in
		/// SaveSelectedArticleConfiguration; the other three article collaborators go into the
		/// AttributeConfigurationsData constructor.
		/// </summary>
		private readonly IArticleConfigurationManager articleConfigurationManager;
		private readonly IExternalArticleAttributeManager articleAttributeManager;
		private readonly IConfigurationAttributeDefinitionManager<Article> articleConfigurationAttributeDefinitionManager;
		private readonly IArticleAttributeConfigurationBuilder articleAttributeConfigurationBuilder;

		private readonly IOccurrenceConfigurationManager occurrenceConfigurationManager;
		private readonly IExternalOccurrenceAttributeManager occurrenceAttributeManager;
		private readonly IConfigurationAttributeDefinitionManager<Occurrence> occurrenceConfigurationAttributeDefinitionManager;
		private readonly IOccurrenceAttributeConfigurationBuilder occurrenceAttributeConfigurationBuilder;

		private readonly IRoomConfigurationManager roomConfigurationManager;
		private readonly IExternalRoomAttributeManager roomAttributeManager;
		private readonly IConfigurationAttributeDefinitionManager<Room> roomConfigurationAttributeDefinitionManager;
		private readonly IRoomAttributeConfigurationBuilder roomAttributeConfigurationBuilder;

		private readonly ISystemConfigurationManager systemConfigurationManager;
		private readonly IExternalSystemAttributeManager systemAttributeManager;
		private readonly IConfigurationAttributeDefinitionManager<Domain.System> systemConfigurationAttributeDefinitionManager;
		private readonly ISystemAttributeConfigurationBuilder systemAttributeConfigurationBuilder;

		/// <summary>
		/// The grouper and registryPersister are shared by every AttributeConfigurationsData. The
		/// grouper also turns a newly created configuration into a category group, and
		/// registryPersister also clears the saved selections of a deleted group.
		/// </summary>
		private readonly IAttributeConfigurationGrouper grouper;
		private readonly ICategorySelectionRegistryPersister registryPersister;
		private readonly IAttributeConfigurationFactory attributeConfigurationFactory;
		private readonly ICategoriesProviderFactory categoriesProviderFactory;
		private readonly IUser currentUser;
		/// <summary>
		/// Lazy, so the editor view model factory is resolved only when an edit dialog first reads
		/// .Value.
		/// </summary>
		private readonly Lazy<IAttributeConfigurationEditViewModelFactory> configEditorViewModelFactory;
		/// <summary>
		/// Deleted configurations are evicted from this cache, and the same cache is handed to the
		/// AttributeConfigurationPersister built when a sub-configuration is added.
		/// </summary>
		private readonly INotThreadSafeItemCache itemCache;
		private readonly IExternalAttributeCreatorFactory attributeCreatorFactory;
		private readonly IDbItemPersisterFactory itemPersisterFactory;

		public AttributeConfigurationSelectionViewModel(
			IArticleConfigurationManager articleConfigurationManager,
			IExternalArticleAttributeManager articleAttributeManager,
			IConfigurationAttributeDefinitionManager<Article> articleConfigurationAttributeDefinitionManager,
			IArticleAttributeConfigurationBuilder articleAttributeConfigurationBuilder,
			IOccurrenceConfigurationManager occurrenceConfigurationManager,
			IExternalOccurrenceAttributeManager occurrenceAttributeManager,
			IConfigurationAttributeDefinitionManager<Occurrence> occurrenceConfigurationAttributeDefinitionManager,
			IOccurrenceAttributeConfigurationBuilder occurrenceAttributeConfigurationBuilder,
			IRoomConfigurationManager roomConfigurationManager,
			IExternalRoomAttributeManager roomAttributeManager,
			IConfigurationAttributeDefinitionManager<Room> roomConfigurationAttributeDefinitionManager,
			IRoomAttributeConfigurationBuilder roomAttributeConfigurationBuilder,
			ISystemConfigurationManager systemConfigurationManager,
			IExternalSystemAttributeManager systemAttributeManager,
			IConfigurationAttributeDefinitionManager<Domain.System> systemConfigurationAttributeDefinitionManager,
			ISystemAttributeConfigurationBuilder systemAttributeConfigurationBuilder,
			IExternalDataSourceRegistry externalDataSourceRegistry,
			IAttributeConfigurationGrouper grouper,
			ICategorySelectionRegistryPersister registryPersister,
			IAttributeConfigurationFactory attributeConfigurationFactory,
			IUser currentUser,
			INotThreadSafeItemCache itemCache,
			IDbItemPersisterFactory itemPersisterFactory,
			Lazy<IAttributeConfigurationEditViewModelFactory> configEditorViewModelFactory,
			IExternalAttributeCreatorFactory attributeCreatorFactory,
			ICategoriesProviderFactory categoriesProviderFactory
		)
		{
			// Empty when the registry has no current data source, so the editor dialogs always
			// receive a non-null system name.
			ExternalSystemName = externalDataSourceRegistry.GetCurrent()?.Name ?? string.Empty;
			this.articleConfigurationManager = articleConfigurationManager;
			this.articleAttributeManager = articleAttributeManager;
			this.articleConfigurationAttributeDefinitionManager = articleConfigurationAttributeDefinitionManager;
			this.articleAttributeConfigurationBuilder = articleAttributeConfigurationBuilder;

			this.occurrenceConfigurationManager = occurrenceConfigurationManager;
			this.occurrenceAttributeManager = occurrenceAttributeManager;
			this.occurrenceConfigurationAttributeDefinitionManager = occurrenceConfigurationAttributeDefinitionManager;
			this.occurrenceAttributeConfigurationBuilder = occurrenceAttributeConfigurationBuilder;

			this.roomConfigurationManager = roomConfigurationManager;
			this.roomAttributeManager = roomAttributeManager;
			this.roomConfigurationAttributeDefinitionManager = roomConfigurationAttributeDefinitionManager;
			this.roomAttributeConfigurationBuilder = roomAttributeConfigurationBuilder;

			this.systemConfigurationManager = systemConfigurationManager;
			this.systemAttributeManager = systemAttributeManager;
			this.systemConfigurationAttributeDefinitionManager = systemConfigurationAttributeDefinitionManager;
			this.systemAttributeConfigurationBuilder = systemAttributeConfigurationBuilder;

			this.grouper = grouper;
			this.registryPersister = registryPersister;
			this.attributeConfigurationFactory = attributeConfigurationFactory;
			this.currentUser = currentUser;
			this.itemCache = itemCache;
			this.configEditorViewModelFactory = configEditorViewModelFactory;
			this.attributeCreatorFactory = attributeCreatorFactory;
			this.itemPersisterFactory = itemPersisterFactory;
			this.categoriesProviderFactory = categoriesProviderFactory;
			{
				// Non-admins get a view-only label. The add, edit-group and delete-group commands
				// below are disabled for them through IsAddonAdmin.
				EditButtonLabel = (currentUser.IsAddonAdmin)
					? Language.GetLang("LANG_EDIT")
					: Language.GetLang("LANG_VIEW");

				OkCommand = new DelegateCommand(SaveAndClose);
				// The lambdas read OccurrenceAttributeConfigs each time they run, so they see the
				// value set by InitializeConfigurations even though they are created before it
				// runs.
				AddOccurrenceAttributeConfigurationGroupCommand = new DelegateCommand((o) => AddSubAttributeConfig(OccurrenceAttributeConfigs), (o) => currentUser.IsAddonAdmin);

				// The command parameter is cast directly to AttributeConfigurationCategoryGroup,
				// so any other object type throws. The sub-configuration command below uses 'as'
				// and quietly ignores such a parameter.
				EditOccurrenceAttributeConfigurationGroupCommand = new DelegateCommand((o) => EditSubAttributeConfig(OccurrenceAttributeConfigs, (AttributeConfigurationCategoryGroup)o), CanEditAttributeConfigurationGroup);
				EditSubOccurrenceAttributeConfigsCommand = new DelegateCommand(o => EditSubConfiguration(o, OccurrenceAttributeConfigs));

				DeleteOccurrenceAttributeConfigurationGroupCommand = new DelegateCommand((o) => DeleteAttributeConfig(OccurrenceAttributeConfigs, o), (o) => currentUser.IsAddonAdmin);

				// Each edit command can run only while its data exists. Standard room, space,
				// standard space, area and project information data are always set to null, so
				// their commands stay disabled.
				EditRoomAttributeConfigsCommand = new DelegateCommand((o) => EditConfiguration(RoomAttributeConfigs), (o) => RoomAttributeConfigs != null);
				EditStandardRoomAttributeConfigsCommand = new DelegateCommand((o) => EditConfiguration(StandardRoomAttributeConfigs), (o) => StandardRoomAttributeConfigs != null);

				EditSpaceAttributeConfigsCommand = new DelegateCommand((o) => EditConfiguration(SpaceAttributeConfigs), (o) => SpaceAttributeConfigs != null);
				EditStandardSpaceAttributeConfigsCommand = new DelegateCommand((o) => EditConfiguration(StandardSpaceAttributeConfigs), (o) => StandardSpaceAttributeConfigs != null);

				EditArticleAttributeConfigsCommand = new DelegateCommand((o) => EditConfiguration(ArticleAttributeConfigs), (o) => ArticleAttributeConfigs != null);
				EditAreaAttributeConfigsCommand = new DelegateCommand((o) => EditConfiguration(AreaAttributeConfigs), (o) => AreaAttributeConfigs != null);
				EditOccurrenceAttributeConfigsCommand = new DelegateCommand((o) => EditConfiguration(OccurrenceAttributeConfigs), (o) => OccurrenceAttributeConfigs != null);
				EditSystemAttributeConfigsCommand = new DelegateCommand((o) => EditConfiguration(SystemAttributeConfigs), (o) => SystemAttributeConfigs != null);
				EditProjectInformationAttributeConfigsCommand = new DelegateCommand((o) => EditConfiguration(ProjectInformationAttributeConfigs), (o) => ProjectInformationAttributeConfigs != null);

				// Runs after the commands exist. It fills the data properties, and
				// UpdateLastSubAttributeConfig raises notifications while doing so.
				InitializeConfigurations();
			}
		}

		public string ExternalSystemName { get; }

		public string EditButtonLabel { get; }

		/// <summary>
		/// A null value hides that section through the Show properties and disables its edit
		/// command; these are assigned only by the Initialize methods.
		/// </summary>
		public AttributeConfigurationsData ArticleAttributeConfigs { get; private set; }
		public AttributeConfigurationsData OccurrenceAttributeConfigs { get; private set; }
		public AttributeConfigurationsData RoomAttributeConfigs { get; private set; }
		public AttributeConfigurationsData StandardRoomAttributeConfigs { get; private set; }
		public AttributeConfigurationsData SpaceAttributeConfigs { get; private set; }
		public AttributeConfigurationsData StandardSpaceAttributeConfigs { get; private set; }
		public AttributeConfigurationsData AreaAttributeConfigs { get; private set; }
		public AttributeConfigurationsData SystemAttributeConfigs { get; private set; }
		public AttributeConfigurationsData ProjectInformationAttributeConfigs { get; private set; }

		public bool IsItemAddCategoryConfigButtonVisible => false;
		/// <summary>
		/// The add-group button appears only when occurrence data exists and has no category groups
		/// yet. UpdateLastSubAttributeConfig re-raises this property after each change.
		/// </summary>
		public bool IsOccurrenceAddCategoryConfigButtonVisible => (OccurrenceAttributeConfigs != null) && !OccurrenceAttributeConfigs.SubAttributeConfigurations.Any();

		//Commands
		public DelegateCommand OkCommand { get; set; }

		public DelegateCommand EditRoomAttributeConfigsCommand { get; set; }
		public DelegateCommand EditStandardRoomAttributeConfigsCommand { get; set; }
		public DelegateCommand EditSpaceAttributeConfigsCommand { get; set; }
		public DelegateCommand EditStandardSpaceAttributeConfigsCommand { get; set; }
		public DelegateCommand EditArticleAttributeConfigsCommand { get; set; }
		public DelegateCommand EditAreaAttributeConfigsCommand { get; set; }
		public DelegateCommand EditOccurrenceAttributeConfigsCommand { get; set; }
		public DelegateCommand EditSystemAttributeConfigsCommand { get; set; }
		public DelegateCommand EditSubArticleAttributeConfigsCommand { get; set; }
		public DelegateCommand EditSubOccurrenceAttributeConfigsCommand { get; set; }
		public DelegateCommand EditArticleAttributeConfigurationGroupCommand { get; set; }
		public DelegateCommand EditOccurrenceAttributeConfigurationGroupCommand { get; set; }
		public DelegateCommand EditProjectInformationAttributeConfigsCommand { get; set; }
		public DelegateCommand AddArticleAttributeConfigurationGroupCommand { get; set; }
		public DelegateCommand AddOccurrenceAttributeConfigurationGroupCommand { get; set; }
		public DelegateCommand DeleteArticleAttributeConfigurationGroupCommand { get; set; }
		public DelegateCommand DeleteOccurrenceAttributeConfigurationGroupCommand { get; set; }


		public string WindowTitle => Language.GetLang("LANG_ATTRIBUTE_CONFIGURATION_SETTINGS");

		/// <summary>
		/// The room and space boxes are shown when either their normal or their standard data
		/// exists.
		/// </summary>
		public bool ShowRoomsConfigsGroupBox => (RoomAttributeConfigs != null) || (StandardRoomAttributeConfigs != null);
		public bool ShowSpacesConfigsGroupBox => (SpaceAttributeConfigs != null) || (StandardSpaceAttributeConfigs != null);
		public bool ShowArticlesConfigsGroupBox => ArticleAttributeConfigs != null;
		public bool ShowAreaConfigsGroupBox => AreaAttributeConfigs != null;
		public bool ShowOccurrencesConfigsGroupBox => OccurrenceAttributeConfigs != null;
		public bool ShowSystemsConfigsGroupBox => SystemAttributeConfigs != null;
		public bool ShowProjectConfigsGroupBox => ProjectInformationAttributeConfigs != null;

		/// <summary>
		/// Saves every selected configuration before the window closes.
		/// </summary>
		public void SaveAndClose(object param)
		{
			SaveSelectedConfigurations();
			Close();
		}

		/// <summary>
		/// Maps each group label to the Id of its selected configuration. Groups without a
		/// selection or without a configuration are left out. Example: group A selecting Id 7 and
		/// group B with nothing selected give {A: 7}. Two groups with the same label make
		/// ToDictionary throw.
		/// </summary>
		private static IDictionary<string, int> SaveSubAttributeConfigurationSelection(AttributeConfigurationsData configData)
		{
			if (configData.SubAttributeConfigurations == null || !configData.SubAttributeConfigurations.Any())
			{
				return new Dictionary<string, int>();
			}
			return configData.SubAttributeConfigurations.Where(g => g.CurrentSelectionOption?.Configuration != null).ToDictionary(g => g.Label, g => g.CurrentSelectionOption.Configuration.Id);
		}

		/// <summary>
		/// Reselects, in every group, the option whose configuration Id matches the entry saved
		/// under the same label, using a case-sensitive invariant comparison. A label with no entry
		/// yields the default pair with Value 0, so that group gets an option with Id 0 if there is
		/// one, otherwise null. Example: with {A: 7}, group A gets its Id 7 option.
		/// </summary>
		private static void RestoreSubAttributeConfigurationSelection(AttributeConfigurationsData configData, IDictionary<string, int> selection)
		{
			if (configData.SubAttributeConfigurations == null || !configData.SubAttributeConfigurations.Any())
			{
				return;
			}
			configData.SubAttributeConfigurations.ForEach(s =>
				{
					var relevantEntry = selection.FirstOrDefault(sel=>sel.Key.Equals(s.Label, StringComparison.InvariantCulture));
					s.CurrentSelectionOption = s.Options.Where(o => o.Configuration != null).FirstOrDefault(o => o.Configuration.Id == relevantEntry.Value);
				}
			);
		}

		/// <summary>
		/// Collects the IAttributeDefinition of every element in the configuration, skipping
		/// elements without one. EditSubConfiguration passes these to the editor as its exclusion
		/// list.
		/// </summary>
		private static IEnumerable<IAttributeDefinition> ExcludedSyncAttributeDefinitions(IAttributeConfiguration fromConfiguration)
		{
			return fromConfiguration.Elements.Where(element => element.GaltenixAttributeDefinition != null).Select(element => element.GaltenixAttributeDefinition);
		}

		/// <summary>
		/// Same as above for the external side: the IExternalAttributeDefinition of every element
		/// that has one.
		/// </summary>
		private static IEnumerable<IExternalAttributeDefinition> ExcludedExternalAttributeDefinitions(IAttributeConfiguration fromConfiguration)
		{
			return fromConfiguration.Elements.Where(element => element.ExternalAttributeDefinition != null).Select(element => element.ExternalAttributeDefinition);
		}


		private bool CanEditAttributeConfigurationGroup(object o)
		{
			return currentUser.IsAddonAdmin;
		}

		/// <summary>
		/// Article and occurrence data depend on equipment rights, system data on system rights,
		/// and room data is always built. The remaining five are set to null.
		/// </summary>
		private void InitializeConfigurations()
		{
			InitializeArticleConfigurations();
			InitializeOccurrenceConfigurations();

			InitializeRoomConfigurations();
			InitializeStandardRoomConfigurations();
			InitializeAreaConfigurations();
			InitializeProjectInformationConfigurations();
			InitializeSpaceConfigurations();
			InitializeStandardSpaceConfigurations();

			InitializeSystemsConfigurations();
		}

		private void InitializeArticleConfigurations()
		{
			// Any EquipmentRights value ordered above UserRight.ReadWrite leaves
			// ArticleAttributeConfigs null, which hides the section and disables its command.
			if (currentUser.EquipmentRights > UserRight.ReadWrite)
			{
				return;
			}

			ArticleAttributeConfigs = new AttributeConfigurationsData(articleAttributeConfigurationBuilder, articleAttributeManager, articleConfigurationAttributeDefinitionManager, Language.GetLang("LANG_ITEM_ATTRIBUTE_CONFIGURATION_EDITOR"), grouper, registryPersister);
			// Flags the last category group and refreshes the add-button visibility for the new
			// data.
			UpdateLastSubAttributeConfig(ArticleAttributeConfigs);
		}

		private void InitializeOccurrenceConfigurations()
		{
			if (currentUser.EquipmentRights > UserRight.ReadWrite)
			{
				return;
			}
			OccurrenceAttributeConfigs = new AttributeConfigurationsData(occurrenceAttributeConfigurationBuilder, occurrenceAttributeManager, occurrenceConfigurationAttributeDefinitionManager, Language.GetLang("LANG_OCCURRENCE_DATA_ATTRIBUTE_CONFIGURATION_EDITOR"), grouper, registryPersister);
			UpdateLastSubAttributeConfig(OccurrenceAttributeConfigs);
		}

		private void InitializeRoomConfigurations()
		{
			// No rights check, so room data exists for every user.
			RoomAttributeConfigs = new AttributeConfigurationsData(roomAttributeConfigurationBuilder, roomAttributeManager, roomConfigurationAttributeDefinitionManager, Language.GetLang("LANG_ROOM_ATTRIBUTE_CONFIGURATION_EDITOR"), grouper, registryPersister);
		}

		private void InitializeStandardRoomConfigurations()
		{
			StandardRoomAttributeConfigs = null;
		}

		private void InitializeAreaConfigurations()
		{
			AreaAttributeConfigs = null;
		}

		private void InitializeSpaceConfigurations()
		{
			SpaceAttributeConfigs = null;
		}

		private void InitializeStandardSpaceConfigurations()
		{
			StandardSpaceAttributeConfigs = null;
		}

		private void InitializeProjectInformationConfigurations()
		{
			ProjectInformationAttributeConfigs = null;
		}

		private void InitializeSystemsConfigurations()
		{
			// Uses SystemRights, not EquipmentRights, with the same ordering rule against
			// ReadWrite.
			if (currentUser.SystemRights > UserRight.ReadWrite)
			{
				return;
			}
			SystemAttributeConfigs = new AttributeConfigurationsData(systemAttributeConfigurationBuilder, systemAttributeManager, systemConfigurationAttributeDefinitionManager, Language.GetLang("LANG_SYSTEM_CONFIGURATION_EDITOR"), grouper, registryPersister);
		}

		/// <summary>
		/// Each kind is saved on its own, in this order. A kind with no data or no selected
		/// configuration is skipped without affecting the others.
		/// </summary>
		private void SaveSelectedConfigurations()
		{
			//save articles
			SaveSelectedArticleConfiguration();

			//save occurrences
			SaveSelectedOccurrenceConfiguration();

			SaveSelectedRoomConfiguration();

			SaveSelectedSystemConfiguration();
		}

		private void SaveSelectedSystemConfiguration()
		{
			if (SystemAttributeConfigs?.SelectedConfiguration == null)
			{
				return;
			}
			// Records the last-used selection on the data object, then hands the chosen
			// configuration to the system configuration manager.
			SystemAttributeConfigs.SaveLastUsed();
			systemConfigurationManager.SetConfiguration(SystemAttributeConfigs.SelectedConfiguration.Configuration);
		}

		private void SaveSelectedOccurrenceConfiguration()
		{
			if (OccurrenceAttributeConfigs?.SelectedConfiguration == null)
			{
				return;
			}
			OccurrenceAttributeConfigs.SaveLastUsed();
			occurrenceConfigurationManager.SetConfiguration(OccurrenceAttributeConfigs.SelectedConfiguration.Configuration);
		}

		private void SaveSelectedArticleConfiguration()
		{
			if (ArticleAttributeConfigs?.SelectedConfiguration == null)
			{
				return;
			}
			ArticleAttributeConfigs.SaveLastUsed();
			articleConfigurationManager.SetConfiguration(ArticleAttributeConfigs.SelectedConfiguration.Configuration);
		}

		private void SaveSelectedRoomConfiguration()
		{
			if (RoomAttributeConfigs?.SelectedConfiguration == null)
			{
				return;
			}
			RoomAttributeConfigs.SaveLastUsed();
			roomConfigurationManager.SetConfiguration(RoomAttributeConfigs.SelectedConfiguration.Configuration);
		}

		/// <summary>
		/// Opens the editor on every configuration of one category group. The preselected name is
		/// the group's current selection, otherwise the first option's configuration, otherwise
		/// empty.
		/// </summary>
		private void EditSubConfiguration(object sender, AttributeConfigurationsData configurationsData)
		{
			var configGroup = sender as AttributeConfigurationCategoryGroup;
			if (configGroup == null)
			{
				return;
			}

			var currentSelectionName = string.Empty;
			if (configGroup.CurrentSelectionOption?.Configuration != null)
			{
				currentSelectionName = configGroup.CurrentSelectionOption.Configuration.Name;
			}
			else if (configGroup.Options.Any() && configGroup.Options.First().Configuration != null)
			{
				currentSelectionName = configGroup.Options.First().Configuration.Name;
			}

			// Attributes already mapped by the parent's selected configuration are passed as
			// exclusions. With no parent selection, both lists are empty.
			var excludedSyncAttributeDefinitions = configurationsData.SelectedConfiguration != null ? ExcludedSyncAttributeDefinitions(configurationsData.SelectedConfiguration.Configuration) : Enumerable.Empty<IAttributeDefinition>();
			var excludedExternalAttributeDefinitions = configurationsData.SelectedConfiguration != null ? ExcludedExternalAttributeDefinitions(configurationsData.SelectedConfiguration.Configuration) : Enumerable.Empty<IExternalAttributeDefinition>();
			// OfType keeps only concrete AttributeConfiguration instances; anything else in the
			// group is not offered to the editor.
			var configurationsWithLimitations = configGroup.CategoryConfigurationGroup.AllConfigurations.OfType<AttributeConfiguration>().AsEnumerable();

			AttributeConfigurationEditViewModel viewModel = configEditorViewModelFactory.Value.Create(
				configurationsWithLimitations,
				currentSelectionName,
				configurationsData.ConfigurationBuilder,
				configurationsData.ExternalAttributeManager,
				configurationsData.GaltenixAttributeManager,
				configurationsData.ConfigurationEditorWindowTitle,
				true,
				ExternalSystemName,
				this.attributeCreatorFactory.Create(configurationsData.GaltenixAttributeManager, configurationsData.ExternalAttributeManager),
				excludedSyncAttributeDefinitions,
				excludedExternalAttributeDefinitions
			);
			// The label-to-Id snapshot is taken before the dialog, so the selections can be put
			// back after Refresh reloads the data.
			IDictionary<string, int> selectionBeforeEdit = SaveSubAttributeConfigurationSelection(configurationsData);
			DialogServiceBase.CommonDialogService.ShowDialog<AttributeConfigurationEditWindow>(this, viewModel);
			configurationsData.Refresh();
			RestoreSubAttributeConfigurationSelection(configurationsData, selectionBeforeEdit);
			UpdateLastSubAttributeConfig(configurationsData);
			// Both sub-group owners are re-notified because the caller may pass either data set.
			Notify(() => ArticleAttributeConfigs);
			Notify(() => OccurrenceAttributeConfigs);
		}

		private void EditConfiguration(AttributeConfigurationsData configurationsData)
		{
			// Only configurations without an applies-to limitation are offered here. Limited ones
			// are edited through their category groups in EditSubConfiguration.
			var configurationsWithoutLimitations = configurationsData.ConfigurationBuilder
				.AllConfigurations(configurationsData.ExternalAttributeManager)
				.Where(c => !c.HasApplicableToLimitation)
				.OfType<AttributeConfiguration>()
				.AsEnumerable();

			var selectedConfigurationName = configurationsData.SelectedConfiguration != null
				? configurationsData.SelectedConfiguration.Configuration.Name
				: string.Empty;
			// A null creator is passed when the external attribute manager cannot create
			// attributes.
			IExternalAttributeCreator attributeCreator = configurationsData.ExternalAttributeManager.SupportsAttributeCreation
				? this.attributeCreatorFactory.Create(configurationsData.GaltenixAttributeManager, configurationsData.ExternalAttributeManager)
				: null;

			AttributeConfigurationEditViewModel viewModel = configEditorViewModelFactory.Value.Create(
				configurationsWithoutLimitations,
				selectedConfigurationName,
				configurationsData.ConfigurationBuilder,
				configurationsData.ExternalAttributeManager,
				configurationsData.GaltenixAttributeManager,
				configurationsData.ConfigurationEditorWindowTitle,
				true,
				ExternalSystemName,
				attributeCreator
			);
			DialogServiceBase.CommonDialogService.ShowDialog<AttributeConfigurationEditWindow>(this, viewModel);

			// Here the snapshot is taken after the dialog closes, just before Refresh, and it is
			// restored right after Refresh.
			IDictionary<string, int> selectionBeforeEdit = SaveSubAttributeConfigurationSelection(configurationsData);
			configurationsData.Refresh();
			RestoreSubAttributeConfigurationSelection(configurationsData, selectionBeforeEdit);
			// Selects the selectable option whose configuration name matches what the editor ended
			// on. If none matches, the earlier selection stays.
			var matchingAttributeConfigOption = configurationsData.AvailableConfigurations.FirstOrDefault(c => c.IsSelectable && c.Configuration.Name == viewModel.SelectedAttributeConfiguration.Name);
			if (matchingAttributeConfigOption != null)
			{
				configurationsData.SelectedConfiguration = matchingAttributeConfigOption;
			}

			UpdateLastSubAttributeConfig(configurationsData);
			// Raises change notifications for all nine data properties, because the edited data
			// may be any of them.
			RefreshAllConfigurations();
		}

		/// <summary>
		/// Edits one configuration, the one AddSubAttributeConfig has just created and saved.
		/// Nothing is refreshed afterwards, because the caller builds the group itself.
		/// </summary>
		private void EditConfiguration(IAttributeConfigurationPersisted config, AttributeConfigurationsData parentConfigurationsData)
		{
			var attributeconfigs = new List<AttributeConfiguration> { (AttributeConfiguration)config };
			AttributeConfigurationEditViewModel viewModel = configEditorViewModelFactory.Value.Create(
				attributeconfigs,
				config.Name,
				parentConfigurationsData.ConfigurationBuilder,
				parentConfigurationsData.ExternalAttributeManager,
				parentConfigurationsData.GaltenixAttributeManager,
				parentConfigurationsData.ConfigurationEditorWindowTitle,
				true,
				ExternalSystemName,
				this.attributeCreatorFactory.Create(parentConfigurationsData.GaltenixAttributeManager, parentConfigurationsData.ExternalAttributeManager)
			);
			DialogServiceBase.CommonDialogService.ShowDialog<AttributeConfigurationEditWindow>(this, viewModel);
		}

		/// <summary>
		/// Only a group parameter is handled, and only after the user answers Yes. The group is
		/// then removed from the list, its saved category selections are cleared, and each of its
		/// configurations is deleted from the database and evicted from the cache. Options without
		/// a configuration are skipped.
		/// </summary>
		private void DeleteAttributeConfig(AttributeConfigurationsData parentConfigData, object sender)
		{
			var configGroup = sender as AttributeConfigurationCategoryGroup;
			if (configGroup == null)
			{
				return;
			}

			if (DialogServiceBase.CommonDialogService.ShowMessageBox(this, Language.GetLang("LANG_ARE_YOU_SURE_YOU_WANT_TO_DELETE_EVERY_ATTRIBUTE_IN_GROUP", configGroup.Label), Language.GetLang("LANG_CONFIRM_DELETE_PLAIN"), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning) != System.Windows.MessageBoxResult.Yes)
			{
				return;
			}
			parentConfigData.SubAttributeConfigurations.Remove(configGroup);
			// IsLast is recomputed at once, because the removed group may have been the last one.
			UpdateLastSubAttributeConfig(parentConfigData);

			registryPersister.DeleteSelectionEntriesFromRegistry(configGroup.CategoryConfigurationGroup);

			IDbItemPersister<AttributeConfiguration> persister = itemPersisterFactory.Get<AttributeConfiguration>();
			configGroup.Options.Where(o => o.Configuration != null).ForEach(o =>
				{
					persister.Delete((AttributeConfiguration)o.Configuration);
					itemCache.ClearItem((AttributeConfiguration)o.Configuration);
				}
			);
			Notify(() => ArticleAttributeConfigs);
			Notify(() => OccurrenceAttributeConfigs);
		}

		/// <summary>
		/// A cancelled picker leaves the group unchanged. A completed pick with no categories shows
		/// an error and keeps the old identifiers; otherwise they are replaced.
		/// </summary>
		private void EditSubAttributeConfig(AttributeConfigurationsData parentConfigData, AttributeConfigurationCategoryGroup group)
		{
			CategorySelectionResult selectionResult = PickCategories(parentConfigData, group);
			if (!selectionResult.WasCompleted)
			{
				return;
			}
			if (!selectionResult.CategoryIds.Any())
			{
				DialogServiceBase.CommonDialogService.ShowMessageBox(this, Language.GetLang("LANG_YOU_WILL_HAVE_TO_PICK_AT_LEAST_ONE_CATEGORY"), Language.GetLang("LANG_ERROR"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
				return;
			}

			group.CategoryIdentifiers = selectionResult.CategoryIds;
		}

		/// <summary>
		/// A cancelled picker adds nothing. Otherwise a configuration for the picked categories is
		/// created and saved, then opened in the editor, then wrapped in a new group that is
		/// appended to the parent's list.
		/// </summary>
		private void AddSubAttributeConfig(AttributeConfigurationsData parentConfigData)
		{
			CategorySelectionResult selectionResult = PickCategories(parentConfigData, null);
			if (!selectionResult.WasCompleted)
			{
				return;
			}

			var persister = new AttributeConfigurationPersister(itemPersisterFactory, itemCache);
			var newConfigurationAsSavedItem = 	attributeConfigurationFactory.CreateSaveAttributeConfiguration(selectionResult.CategoryIds, parentConfigData.ConfigurationBuilder, parentConfigData.GaltenixAttributeManager, persister);
			EditConfiguration(newConfigurationAsSavedItem, parentConfigData);

			// The grouper must return at least one group for the single configuration; First
			// throws on an empty result.
			AttributeConfigurationCategoryGroup newGroup = grouper.CreateGroups(new List<IAttributeConfigurationPersisted> { newConfigurationAsSavedItem }).First();
			// Preselects the first option that has a configuration, so the new group shows a
			// choice right away.
			newGroup.CurrentSelectionOption = newGroup.Options.FirstOrDefault(o => o.Configuration != null);
			parentConfigData.SubAttributeConfigurations.Add(newGroup);

			UpdateLastSubAttributeConfig(parentConfigData);
			Notify(() => ArticleAttributeConfigs);
			Notify(() => OccurrenceAttributeConfigs);
		}

		/// <summary>
		/// Clears IsLast on every group, then sets it on the final one. Example: with three groups,
		/// only the third ends up true, and an empty list changes nothing. The add-button
		/// visibility properties are re-raised in every case.
		/// </summary>
		private void UpdateLastSubAttributeConfig(AttributeConfigurationsData configData)
		{
			if (configData.SubAttributeConfigurations.Any())
			{
				configData.SubAttributeConfigurations.ForEach(g => g.IsLast = false);
				configData.SubAttributeConfigurations.Last().IsLast = true;
			}
			Notify(() => IsItemAddCategoryConfigButtonVisible);
			Notify(() => IsOccurrenceAddCategoryConfigButtonVisible);
		}

		private void RefreshAllConfigurations()
		{
			Notify(() => RoomAttributeConfigs);
			Notify(() => StandardRoomAttributeConfigs);
			Notify(() => SpaceAttributeConfigs);
			Notify(() => StandardSpaceAttributeConfigs);
			Notify(() => ArticleAttributeConfigs);
			Notify(() => OccurrenceAttributeConfigs);
			Notify(() => SystemAttributeConfigs);
			Notify(() => AreaAttributeConfigs);
			Notify(() => ProjectInformationAttributeConfigs);
		}

		/// <summary>
		/// The result starts from the group's current category identifiers, or null for a new
		/// group. The dialog's callback replaces it, and whatever result holds after the modal
		/// dialog closes is returned.
		/// </summary>
		private CategorySelectionResult PickCategories(AttributeConfigurationsData configurationsData, IAttributeConfigurationCategoryGroup group)
		{
			CategorySelectionResult result = new CategorySelectionResult(group?.CategoryIdentifiers);
			// The group's category configuration group goes to the provider factory as AThing when
			// editing, and as Nothing when adding.
			Maybe<ICategoryConfigurationGroup> currentCategoryGroup = group != null ? Maybe.AThing(group.CategoryConfigurationGroup) : Maybe<ICategoryConfigurationGroup>.Nothing;
			ICategoriesProvider categoryProvider = this.categoriesProviderFactory.Create(configurationsData.ConfigurationBuilder, configurationsData.ExternalAttributeManager, currentCategoryGroup);
			AddAttributeConfigurationForCategoryViewModel viewModel = new AddAttributeConfigurationForCategoryViewModel(selectionResult => result = selectionResult, (categoryProvider));
			DialogServiceBase.CommonDialogService.ShowDialog<MultipleSelectorWindow>(this, viewModel);
			return result;
		}
	}
}
