/*
 * Turns groups of IFC objects into saved occurrences and links them to systems and attribute
 * values. ImportComponent first obtains an article, creating one through the article persister
 * when the selected article has none. It then creates an occurrence sized by the instance count,
 * stores the instances' GlobalIds against it and saves it. UpdateGuids rewrites those GUIDs for an
 * existing component, and SetSystemMembership links the occurrence to a system and can make that
 * system primary. The two attribute setters reload an item from the database before writing
 * values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Domain.Services;
using Domain.Services.Systems;
using Ifc.Base.IfcClasses;
using Infrastructure.Data;
using Infrastructure.Extensions;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;

namespace Integration.IFCImport.Systems.Model
{
	public class ImportComponentPersister : IImportComponentPersister
	{
		private readonly ICreateOccurrenceService createOccurrenceService;
		private readonly IOccurrenceIfcGuidPersister guidPersister;
		private readonly IImportArticlePersister articlePersister;
		private readonly IPrimarySystemService primarySystemService;
		private readonly IDbItemPersister<Occurrence> occurrencePersister;
		private readonly IDbItemPersister<Article> articleDbPersister;
		private readonly IClassificationEntryCacheManager systemClassificationCache;
		private readonly IItemPropertyMapperFactory itemPropertyMapperFactory;
		private readonly IDbItemBuilderFactory dbItemMapperBuilderFactory;
		private readonly ISqlExecuter executer;

		public ImportComponentPersister(
			ICreateOccurrenceService createOccurrenceService,
			IOccurrenceIfcGuidPersister guidPersister,
			IImportArticlePersister articlePersister,
			IPrimarySystemService primarySystemService,
			IDbItemPersister<Occurrence> occurrencePersister,
			IDbItemPersister<Article> articleDbPersister,
			IClassificationEntryCacheManager systemClassificationCache,
			IItemPropertyMapperFactory itemPropertyMapperFactory,
			IDbItemBuilderFactory dbItemMapperBuilderFactory,
			ISqlExecuter executer
			)
		{
			this.executer = executer;
			this.guidPersister = guidPersister;
			this.articlePersister = articlePersister;
			this.primarySystemService = primarySystemService;
			this.occurrencePersister = occurrencePersister;
			this.articleDbPersister = articleDbPersister;
			this.systemClassificationCache = systemClassificationCache;
			this.createOccurrenceService = createOccurrenceService;
			this.itemPropertyMapperFactory = itemPropertyMapperFactory;
			this.dbItemMapperBuilderFactory = dbItemMapperBuilderFactory;
		}

		public IImportComponent ImportComponent(IImportArticle selectedArticle, IImportComponentClassification classification, IEnumerable<IfcObject> instances, IClassificationEntryCacheManager classificationCacheManger, IImportSystemClassification systemClassification, IImportComponentPersisterLogger logger)
		{
			if (instances == null) throw new ArgumentNullException("instances");

			// Materialises a lazy sequence once, so Count and Select below enumerate the same
			// list; an existing list is used as is.
			instances = instances as IList<IfcObject> ?? instances.ToList();

			var article = selectedArticle.Article;
			// A null Article marks an article still to be created. Its classification is resolved
			// through the caller's cache and its system classification through the injected cache;
			// each stays null when the import value is absent.
			if (article == null)
			{
				ClassificationEntry classificationEntry = null;
				if (classification != null)
				{
					classificationEntry = classificationCacheManger.GetClassificationEntryByCode(classification.Classification);
				}

				ClassificationEntry systemClassificationEntry = null;
				if (systemClassification != null)
				{
					systemClassificationEntry = systemClassificationCache.GetClassificationEntryByCode(systemClassification.Code);
				}

				article = articlePersister.ImportArticle(selectedArticle.Name, classificationEntry, systemClassificationEntry, logger);
			}

			// With three instances, the occurrence is created with count 3 and three GUID strings
			// are stored under its id. A null occurrence returns null and stores nothing, though
			// an article created above remains saved.
			var occurrence = createOccurrenceService.AddOccurrence(article, instances.Count());
			if (occurrence == null)
			{
				return null;
			}
			guidPersister.StoreInDb(occurrence.Id, instances.Select(x => x.GlobalId.ToString()).ToArray());
			occurrencePersister.Save(occurrence);

			return new ImportComponent(occurrence, classification);
		}

		public void UpdateGuids(IImportComponent component, IEnumerable<IfcObject> instances)
		{
			if (instances == null) throw new ArgumentNullException("instances");

			instances = instances as IList<IfcObject> ?? instances.ToList();

			// Stores the GUID set of the given instances under the existing occurrence id, then
			// saves the occurrence.
			guidPersister.StoreInDb(component.Occurrence.Id, instances.Select(x => x.GlobalId.ToString()).ToArray());
			occurrencePersister.Save(component.Occurrence);
		}

		public void SetSystemMembership(IImportComponent component, IImportSystem inSystem, bool primary)
		{
			var occurrence = component.Occurrence;

			// A null collection is replaced first, so the system can be added in memory before the
			// occurrence is saved.
			if (occurrence.MemberOfSystems == null)
			{
				occurrence.MemberOfSystems = new List<Domain.System>();
			}
			occurrence.MemberOfSystems.AddUnique(inSystem.System);
			occurrencePersister.Save(occurrence);
			// The occurrence persister writes no collection: the membership row is written here.
			executer.ExecuteNonQuery(
				"INSERT INTO system_occurrence_map (system_id, occurrence_id) SELECT :system_id, :occurrence_id" +
				" WHERE NOT EXISTS (SELECT 1 FROM system_occurrence_map WHERE system_id = :system_id AND occurrence_id = :occurrence_id)",
				new ParamDictionary { { "system_id", inSystem.System.Id }, { "occurrence_id", occurrence.Id } });

			// The NOT EXISTS guard lets the same system and occurrence be linked again without a
			// second map row. The primary system is set only after that and is written with a
			// second Save.
			if (primary)
			{
				primarySystemService.SetPrimarySystem(occurrence, inSystem.System);
				occurrencePersister.Save(occurrence);
			}
		}

		public void SetOccurrenceAttributeValues(Occurrence occurrence, Dictionary<string, object> attributeIdsAndValues)
		{
			var itemMapper = itemPropertyMapperFactory.Get<Occurrence>();

			var attributeData = new Dictionary<AttributeDefinition, object>();
			foreach (var pair in attributeIdsAndValues)
			{
				AttributeDefinition property;
				// Ids the mapper cannot resolve leave property null and are skipped silently, so
				// unknown keys raise no error.
				itemMapper.TryGetPropertyRecursiveById(pair.Key, out property);
				if (property == null) continue;
				attributeData.Add(property, pair.Value);
			}

			// Reloads the occurrence by id with just the resolved attributes; the caller's object
			// is not modified, and only its Id is read.
			occurrence = dbItemMapperBuilderFactory
				.Get<Occurrence>()
				.WithAttributes(attributeData.Keys)
				.GetItem(occurrence.Id);

			var persiter = occurrencePersister;
			foreach (var pair in attributeData)
			{
				occurrence.SetValue(pair.Key, pair.Value);
			}

			persiter.Save(occurrence);
		}

		/// <summary>
		/// Same steps as SetOccurrenceAttributeValues, applied to an article: unresolved ids are
		/// skipped and the article is reloaded by id with those attributes. The values are then set
		/// and the article is saved through the article persister.
		/// </summary>
		public void SetArticleAttributeValues(Article article, Dictionary<string, object> attributeIdsAndValues)
		{
			var itemMapper = itemPropertyMapperFactory.Get<Article>();

			var attributeData = new Dictionary<AttributeDefinition, object>();
			foreach (var pair in attributeIdsAndValues)
			{
				AttributeDefinition property;
				itemMapper.TryGetPropertyRecursiveById(pair.Key, out property);
				if (property == null) continue;
				attributeData.Add(property, pair.Value);
			}

			article = dbItemMapperBuilderFactory
				.Get<Article>()
				.WithAttributes(attributeData.Keys)
				.GetItem(article.Id);

			var persiter = articleDbPersister;
			foreach (var pair in attributeData)
			{
				article.SetValue(pair.Key, pair.Value);
			}

			persiter.Save(article);
		}
	}
}
