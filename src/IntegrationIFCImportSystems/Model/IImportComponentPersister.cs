using System.Collections.Generic;
using Domain;
using Ifc.Base.IfcClasses;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// Writes imported components as occurrences: their model GUIDs, system membership and values.
	/// </summary>
	public interface IImportComponentPersister
	{
		IImportComponent ImportComponent(IImportArticle selectedArticle, IImportComponentClassification classification, IEnumerable<IfcObject> instances, IClassificationEntryCacheManager classificationCacheManger, IImportSystemClassification systemClassification, IImportComponentPersisterLogger logger);

		void UpdateGuids(IImportComponent component, IEnumerable<IfcObject> instances);

		void SetSystemMembership(IImportComponent component, IImportSystem inSystem, bool primary);

		void SetOccurrenceAttributeValues(Occurrence occurrence, Dictionary<string, object> attributeIdsAndValues);

		void SetArticleAttributeValues(Article article, Dictionary<string, object> attributeIdsAndValues);
	}
}
