using System;
using Integration.Concepts;
using Integration.Concepts.Configurations;

namespace Frontend.Integration.AttributeConfiguration
{
	/// <summary>
	/// The configurations in use for the linked articles, occurrences, rooms and systems, as their
	/// configuration managers keep them.
	/// </summary>
	public class LinkedItemAttributeConfigurationProvider : ILinkedItemAttributeConfigurationProvider
	{
		private readonly Lazy<IArticleConfigurationManager> articleConfigurationManager;
		private readonly Lazy<IOccurrenceConfigurationManager> occurrenceConfigurationManager;
		private readonly Lazy<IRoomConfigurationManager> roomConfigurationManager;
		private readonly Lazy<ISystemConfigurationManager> systemConfigurationManager;

		public LinkedItemAttributeConfigurationProvider(Lazy<IArticleConfigurationManager> articleConfigurationManager,
			Lazy<IOccurrenceConfigurationManager> occurrenceConfigurationManager, Lazy<IRoomConfigurationManager> roomConfigurationManager,
			Lazy<ISystemConfigurationManager> systemConfigurationManager)
		{
			this.articleConfigurationManager = articleConfigurationManager;
			this.occurrenceConfigurationManager = occurrenceConfigurationManager;
			this.roomConfigurationManager = roomConfigurationManager;
			this.systemConfigurationManager = systemConfigurationManager;
		}

		/// <summary>
		/// The manager of the type reads its configurations anew; other types keep nothing here.
		/// </summary>
		public void ClearCachedDefaultConfigIfSet(Type entityType)
		{
			if (entityType == typeof(Domain.Article))
				articleConfigurationManager.Value.InvalidateCachedAttributeConfigurations();
			else if (entityType == typeof(Domain.Occurrence))
				occurrenceConfigurationManager.Value.InvalidateCachedAttributeConfigurations();
			else if (entityType == typeof(Domain.Room))
				roomConfigurationManager.Value.InvalidateCachedAttributeConfigurations();
			else if (entityType == typeof(Domain.System))
				systemConfigurationManager.Value.InvalidateCachedAttributeConfigurations();
		}
	}
}
