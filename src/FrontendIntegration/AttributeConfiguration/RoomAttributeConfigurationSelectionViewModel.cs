/*
 * Gives the room type its pieces of the attribute configuration editor. Six injected collaborators
 * are kept in readonly fields. Five of them, plus a text fetched from Language by key, go into a
 * new AttributeConfigurationsData each time InitializeAttributeConfigurations runs.
 * SetConfiguration passes a chosen persisted configuration on to the room configuration manager.
 * The fields never change, so the methods have no ordering requirement.
 */
using System.Windows;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;
using Languages;

namespace Frontend.Integration.AttributeConfiguration
{
	public class RoomAttributeConfigurationSelectionViewModel : IAttributeConfigurationSelectionViewModel<Domain.Room>
	{
		/// <summary>
		/// The only field not handed to AttributeConfigurationsData; SetConfiguration uses it.
		/// </summary>
		private readonly IRoomConfigurationManager roomConfigurationManager;
		private readonly global::Integration.Concepts.IExternalRoomAttributeManager roomAttributeManager;
		private readonly IConfigurationAttributeDefinitionManager<Domain.Room> roomConfigurationAttributeDefinitionManager;
		private readonly IRoomAttributeConfigurationBuilder roomAttributeConfigurationBuilder;
		private readonly IAttributeConfigurationGrouper grouper;
		private readonly ICategorySelectionRegistryPersister registryPersister;

		public RoomAttributeConfigurationSelectionViewModel(
			IRoomConfigurationManager roomConfigurationManager,
			global::Integration.Concepts.IExternalRoomAttributeManager roomAttributeManager,
			IConfigurationAttributeDefinitionManager<Domain.Room> roomConfigurationAttributeDefinitionManager,
			IRoomAttributeConfigurationBuilder roomAttributeConfigurationBuilder,
			IAttributeConfigurationGrouper grouper,
			ICategorySelectionRegistryPersister registryPersister)
		{
			this.roomConfigurationManager = roomConfigurationManager;
			this.roomAttributeManager = roomAttributeManager;
			this.roomConfigurationAttributeDefinitionManager = roomConfigurationAttributeDefinitionManager;
			this.roomAttributeConfigurationBuilder = roomAttributeConfigurationBuilder;
			this.grouper = grouper;
			this.registryPersister = registryPersister;
		}

		/// <summary>
		/// Creates the editor data fresh per call. The argument order matches the other three view
		/// models; swapping the room builder or manager for another item type's would mix item
		/// types in one editor.
		/// </summary>
		public AttributeConfigurationsData InitializeAttributeConfigurations()
		{
			return new AttributeConfigurationsData(
				roomAttributeConfigurationBuilder,
				roomAttributeManager,
				roomConfigurationAttributeDefinitionManager,
				Language.GetLang("LANG_ROOM_ATTRIBUTE_CONFIGURATION_EDITOR"),
				grouper, registryPersister);
		}

		/// <summary>
		/// Straight pass-through to the room configuration manager with no null or validity check.
		/// </summary>
		public void SetConfiguration(IAttributeConfigurationPersisted attributeConfiguration)
		{
			roomConfigurationManager.SetConfiguration(attributeConfiguration);
		}
	}
}
