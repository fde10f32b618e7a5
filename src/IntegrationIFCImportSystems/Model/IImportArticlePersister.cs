using Domain;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// Makes the articles of imported components that have none.
	/// </summary>
	public interface IImportArticlePersister
	{
		Article ImportArticle(string name, ClassificationEntry classification, ClassificationEntry systemClassification, IImportArticlePersisterLogger logger);
	}
}
