/*
 * Creates and saves new articles during import and places each one under one shared article level.
 * The first ImportArticle call looks up that level, or creates and logs it: a root level with the
 * fixed number. The level is then cached in a field, so later calls on the same instance reuse it
 * without a query. Both classification attribute definitions are resolved once in the constructor
 * from the two classification types.
 */
using System.Linq;
using Domain;
using Infrastructure.ORM;
using Infrastructure.ORM.Attribute;
using Infrastructure.ORM.Persistence;
using Infrastructure.ORM.Property.Mapper;

namespace Integration.IFCImport.Systems.Model
{
	public class ImportArticlePersister : IImportArticlePersister
	{
		private const string articleFuncNumber = "XX";
		private const string articleFuncName = "Temp";

		private readonly DbRelationAttributeDefinition<ClassificationEntry> classificationAttributeDefinition;
		private readonly DbRelationAttributeDefinition<ClassificationEntry> systemClassificationAttributeDefinition;
		private readonly IDbItemPersister<Article> persister;
		private readonly IDbItemBuilder<ArticleLevel> levelBuilder;
		private readonly IDbItemPersister<ArticleLevel> levelPersister;

		/// <summary>
		/// Null until the first EnsureArticleFunctionExists call; afterwards it holds the level
		/// that every new article gets.
		/// </summary>
		private ArticleLevel articleLevel;

		public ImportArticlePersister(
			ClassificationType classificationType,
			ClassificationType systemClassificationType,
			IItemPropertyMapper<Article> articlePropertyMapper,
			IDbItemPersister<Article> persister,
			IDbItemBuilder<ArticleLevel> levelBuilder,
			IDbItemPersister<ArticleLevel> levelPersister
			)
		{
			classificationAttributeDefinition = articlePropertyMapper.GetExtraRelatedPropertyDefinition<ClassificationEntry>(classificationType);
			systemClassificationAttributeDefinition = articlePropertyMapper.GetExtraRelatedPropertyDefinition<ClassificationEntry>(systemClassificationType);
			this.persister = persister;
			this.levelBuilder = levelBuilder;
			this.levelPersister = levelPersister;
		}

		public Article ImportArticle(string name, ClassificationEntry classification, ClassificationEntry systemClassification, IImportArticlePersisterLogger logger)
		{
			EnsureArticleFunctionExists(logger);

			var article = new Article
			{
				Name = name,
				Level = articleLevel
			};

			// A null classification is skipped, while the system classification below is written
			// even when null. The article is saved and logged only after both are set.
			if (classification != null) article.SetValue(classificationAttributeDefinition, classification);
			article.SetValue(systemClassificationAttributeDefinition, systemClassification);

			persister.Save(article);
			logger.NewArticleAdded(article);

			return article;
		}

		private void EnsureArticleFunctionExists(IImportArticlePersisterLogger logger)
		{
			if (articleLevel != null) return;

			// Matches only a level with no parent, so a nested level with the same number is never
			// reused.
			var existingLevel = levelBuilder.Filter(w => w.Where(a => a.Number).IsEqualTo(articleFuncNumber).And(a => a.ParentId).IsNull()).Get().FirstOrDefault();
			if (existingLevel == null)
			{
				existingLevel = new ArticleLevel
				{
					Name = articleFuncName,
					Number = articleFuncNumber
				};
				levelPersister.Save(existingLevel);

				logger.NewArticleLevelAdded(existingLevel);
			}

			articleLevel = existingLevel;
		}
	}
}
