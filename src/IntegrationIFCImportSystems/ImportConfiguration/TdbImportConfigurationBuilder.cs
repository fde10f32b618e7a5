/*
 * Creates the editing wrappers for import configurations. It loads all records through the item
 * builder or starts an empty one, and it pairs every wrapper with the same three persisters,
 * fetched once from the factory in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Domain = Integration.IFCImport.Systems.ImportConfiguration.Domain;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Persistence;

namespace Integration.IFCImport.Systems.ImportConfiguration
{
	public class TdbImportConfigurationBuilder
	{
		private readonly IDbItemBuilder<Domain.TdbIfcImportConfiguration> builder;

		private readonly IDbItemPersister<Domain.TdbIfcImportConfiguration> configPersister;
		private readonly IDbItemPersister<Domain.TdbIfcImportComponentConfiguration> componentPersister;
		private readonly IDbItemPersister<Domain.TdbIfcImportComponentAttributeConfiguration> attributePersister;

		public TdbImportConfigurationBuilder(IDbItemBuilder<Domain.TdbIfcImportConfiguration> builder,
			IDbItemPersisterFactory persisterFactory)
		{
			this.builder = builder;

			configPersister = persisterFactory.Get<Domain.TdbIfcImportConfiguration>();
			componentPersister = persisterFactory.Get<Domain.TdbIfcImportComponentConfiguration>();
			attributePersister = persisterFactory.Get<Domain.TdbIfcImportComponentAttributeConfiguration>();
		}

		public IList<TdbImportConfiguration> GetAllItems()
		{
			// Loads synchronously and wraps each record; component and attribute rows are only
			// wrapped later, when the wrapper's lists are first read.
			return builder.Get()
				.Select(x => MapDto(x))
				.AsList();
		}

		public async Task<IList<TdbImportConfiguration>> GetAllItemsAsync(CancellationToken cancellationToken = default(CancellationToken))
		{
			// Same mapping as GetAllItems, with the load awaited and cancellable.
			var dtos = await builder.GetAsync(cancellationToken);

			return dtos
				.Select(x => MapDto(x))
				.AsList();
		}

		public TdbImportConfiguration CreateNewItem()
		{
			// Starts from an empty record; nothing reaches the database until the wrapper's Save.
			return MapDto(new Domain.TdbIfcImportConfiguration());
		}

		private TdbImportConfiguration MapDto(Domain.TdbIfcImportConfiguration dto)
		{
			// The configuration persister is passed last, matching the TdbImportConfiguration
			// constructor's parameter order.
			return new TdbImportConfiguration(dto, attributePersister, componentPersister, configPersister);
		}
	}
}
