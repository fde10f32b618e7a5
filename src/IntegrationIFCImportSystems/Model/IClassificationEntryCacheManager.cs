using System.Collections.Generic;
using Domain;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// The classification entries of one classification type, found by their code, and the
	/// articles classified with them.
	/// </summary>
	public interface IClassificationEntryCacheManager
	{
		ClassificationType ClassificationType { get; }

		ClassificationEntry GetClassificationEntryByCode(string code);

		IEnumerable<Article> GetArticlesForClassification(string code, ClassificationEntryFilters.IncludeIndirectMatches includeIndirectMatches);
	}
}
