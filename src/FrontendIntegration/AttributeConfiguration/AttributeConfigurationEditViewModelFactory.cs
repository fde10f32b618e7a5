using System;
using System.Collections.Generic;
using Desktop.Common.AttributeConfiguration;
using Domain;
using Frontend.Controls.WPF.AttributePicker;
using Frontend.WPF.Services;
using Infrastructure.ORM;
using Integration.Concepts;
using Integration.Concepts.Configurations;
using Integration.Concepts.Syncing;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// Makes the editor's view model with the services of the program; each editor gets a picker
	/// of its own.
	/// </summary>
	public class AttributeConfigurationEditViewModelFactory : IAttributeConfigurationEditViewModelFactory
	{
		private readonly IUserPermission currentUser;
		private readonly Lazy<ILinkedItemAttributeConfigurationProvider> currentConfigProvider;
		private readonly Lazy<IItemCache> itemCache;
		private readonly Lazy<IMessageBoxService> messageBoxService;
		private readonly IAttributeConfigurationPersister configurationPersister;
		private readonly IAttributeConfigurationElementPersister elementPersister;

		public AttributeConfigurationEditViewModelFactory(IUserPermission currentUser, Lazy<ILinkedItemAttributeConfigurationProvider> currentConfigProvider,
			Lazy<IItemCache> itemCache, Lazy<IMessageBoxService> messageBoxService, IAttributeConfigurationPersister configurationPersister,
			IAttributeConfigurationElementPersister elementPersister)
		{
			this.currentUser = currentUser;
			this.currentConfigProvider = currentConfigProvider;
			this.itemCache = itemCache;
			this.messageBoxService = messageBoxService;
			this.configurationPersister = configurationPersister;
			this.elementPersister = elementPersister;
		}

		public AttributeConfigurationEditViewModel Create(
			IEnumerable<global::Integration.Concepts.Configurations.AttributeConfiguration> configurations,
			string selectConfigurationName,
			IAttributeConfigurationBuilderWrite configurationBuilder,
			IExternalAttributeManager externalAttributeManager,
			IConfigurationAttributeDefinitionManager galtenixAttributeManager,
			string title,
			bool newButtonVisible,
			string externalSystemName,
			IExternalAttributeCreator externalAttributeCreator,
			IEnumerable<IAttributeDefinition> invalidSyncAttributeDefinitions = null,
			IEnumerable<IExternalAttributeDefinition> invalidExternalAttributeDefinitions = null,
			string warningMessage = null)
		{
			return new AttributeConfigurationEditViewModel(configurations, selectConfigurationName, configurationBuilder, externalAttributeManager,
				galtenixAttributeManager, title, newButtonVisible, externalSystemName, currentUser, new EmbeddableAttributePickerViewModelFactory(),
				currentConfigProvider, itemCache, messageBoxService, configurationPersister, elementPersister, externalAttributeCreator,
				invalidSyncAttributeDefinitions, invalidExternalAttributeDefinitions, warningMessage);
		}
	}
}
