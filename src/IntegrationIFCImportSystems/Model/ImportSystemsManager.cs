/*
 * Creates, loads and saves the project's systems for the import and wraps them with their
 * classifications. The classification attribute definition is resolved once in the constructor
 * from the cache manager's classification type. It is then used for setting, filtering and loading
 * systems. CreateNewSystem only builds a system in memory; Save writes it through the persister
 * and returns the persister's result.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;
using Integration.IFCImport.Systems.ImportConfiguration;

namespace Integration.IFCImport.Systems.Model
{
	public class ImportSystemsManager : IImportSystemsManager, IImportSystemPersister
	{
		private readonly IClassificationEntryCacheManager classificationEntryManager;
		private readonly IImportComponentLoader componentLoader;

		private readonly DbRelationAttributeDefinition<ClassificationEntry> classificationAttributeDefinition;
		private readonly IProject project;
		private readonly SystemMapperBuilder systemMapperBuilder;
		private readonly IDbItemPersister<Domain.System> systemPersister;

		public ImportSystemsManager(
			IClassificationEntryCacheManager classificationEntryManager,
			IImportComponentLoader componentLoader,
			SystemMapperBuilder systemMapperBuilder,
			IProject project,
			IItemPropertyMapper<Domain.System> systemPropertyMapper,
			IDbItemPersister<Domain.System> systemPersister
			)
		{
			this.classificationEntryManager = classificationEntryManager;
			this.componentLoader = componentLoader;
			classificationAttributeDefinition = systemPropertyMapper.GetExtraRelatedPropertyDefinition<ClassificationEntry>(classificationEntryManager.ClassificationType);
			this.project = project;
			this.systemMapperBuilder = systemMapperBuilder;
			this.systemPersister = systemPersister;
		}

		public IImportSystem CreateNewSystem(string name, IImportSystemClassification classification)
		{
			var system = new Domain.System
			{
				Name = name,
				ProjectId = project.Id
			};

			// An unknown code leaves the system without a classification value, yet the returned
			// wrapper still carries the passed classification.
			var classificationEntry = classificationEntryManager.GetClassificationEntryByCode(classification.Code);
			if (classificationEntry != null)
			{
				system.SetValue(classificationAttributeDefinition, classificationEntry);
			}

			return new ImportSystem(system, classification);
		}

		public bool Save(IImportSystem system)
		{
			return systemPersister.Save(system.System);
		}

		public IEnumerable<IImportSystem> GetSystemsByClassification(IImportSystemClassification classification)
		{
			var entry = classificationEntryManager.GetClassificationEntryByCode(classification.Code);
			// An unknown code yields an empty list instead of running a query.
			if (entry == null) return new List<IImportSystem>();

			// Loads matching systems with the classification attribute so each wrapper can read
			// its entry; the Select is lazy, so wrappers are built on each enumeration.
			return systemMapperBuilder
				.Filter(ClassificationEntryFilters.GetSystemsFilter(entry))
				.WithAttribute(classificationAttributeDefinition)
				.Get()
				.Select(s => new ImportSystem(s, (ClassificationEntry)s.GetValue(classificationAttributeDefinition)));
		}

		public IEnumerable<IExistingComponent> GetComponentsForSystem(IImportSystem system, TdbImportConfiguration tdbImportConfiguration)
		{
			// Delegates to the component loader by system id and passes the configuration through
			// unchanged.
			return componentLoader.GetBySystemId(system.Id, tdbImportConfiguration);
		}

		public IImportSystem GetSystemById(int systemId)
		{
			// Loads the system with only the classification attribute; a missing value gives a
			// wrapper with a null Classification.
			var system = systemMapperBuilder.WithAttributes(classificationAttributeDefinition).GetItem(systemId);
			return new ImportSystem(system, (ClassificationEntry)system.GetValue(classificationAttributeDefinition));
		}

		public IImportSystemClassification GetClassificationByCode(string code)
		{
			var entry = classificationEntryManager.GetClassificationEntryByCode(code);
			// Returns null for an unknown code.
			return entry != null ? new ImportSystemClassification(entry) : null;
		}
	}
}
