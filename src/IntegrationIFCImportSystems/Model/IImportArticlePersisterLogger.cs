using Domain;

namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// Told of the articles and article levels the import adds, so they can be announced after it.
	/// </summary>
	public interface IImportArticlePersisterLogger
	{
		void NewArticleAdded(Article article);

		void NewArticleLevelAdded(ArticleLevel articleLevel);
	}
}
