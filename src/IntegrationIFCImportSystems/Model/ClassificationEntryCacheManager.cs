using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Infrastructure.Data;
using Infrastructure.ORM;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// The entries of one classification type, read once on the first lookup and kept for the
	/// import, found by their code; and the articles classified with a code.
	/// </summary>
	public class ClassificationEntryCacheManager : IClassificationEntryCacheManager
	{
		private readonly IDbItemBuilder<Article> articleBuilder;
		private readonly Lazy<Dictionary<string, ClassificationEntry>> entriesByCode;

		public ClassificationEntryCacheManager(ClassificationType classificationType, IDbItemBuilder<ClassificationEntry> classificationEntryBuilder, IDbItemBuilder<Article> articleBuilder)
		{
			ClassificationType = classificationType;
			this.articleBuilder = articleBuilder;
			entriesByCode = new Lazy<Dictionary<string, ClassificationEntry>>(() => classificationEntryBuilder
				.Filter(new DbFilter("type_id = :type_id", new ParamDictionary { { "type_id", classificationType.Id } }))
				.Get()
				.Where(entry => entry.Code != null)
				.GroupBy(entry => entry.Code)
				.ToDictionary(group => group.Key, group => group.First()));
		}

		public ClassificationType ClassificationType { get; }

		/// <summary>Null for a code the type does not hold.</summary>
		public ClassificationEntry GetClassificationEntryByCode(string code)
		{
			if (code == null) return null;
			return entriesByCode.Value.TryGetValue(code, out var entry) ? entry : null;
		}

		/// <summary>
		/// The articles classified with the code; with indirect matches also those classified with
		/// a sub-code of it (a code that begins with it). An unknown code gives none.
		/// </summary>
		public IEnumerable<Article> GetArticlesForClassification(string code, ClassificationEntryFilters.IncludeIndirectMatches includeIndirectMatches)
		{
			var entryIds = includeIndirectMatches == ClassificationEntryFilters.IncludeIndirectMatches.Yes
				? entriesByCode.Value.Values.Where(entry => code != null && entry.Code.StartsWith(code, StringComparison.Ordinal)).Select(entry => entry.Id).ToList()
				: new[] { GetClassificationEntryByCode(code) }.Where(entry => entry != null).Select(entry => entry.Id).ToList();
			if (entryIds.Count == 0) return new List<Article>();

			return articleBuilder
				.Filter(new DbFilter("article_id IN (SELECT article_id FROM article_classification WHERE classification_entry_id = ANY(:entry_ids))",
					new ParamDictionary { { "entry_ids", entryIds.ToArray() } }))
				.Get();
		}
	}
}
