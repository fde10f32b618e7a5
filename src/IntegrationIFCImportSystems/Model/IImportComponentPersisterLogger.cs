namespace Integration.IFCImport.Systems.Model
{
	/// <summary>
	/// The log of a component import; the component persister hands it on to the article
	/// persister when it makes an article.
	/// </summary>
	public interface IImportComponentPersisterLogger : IImportArticlePersisterLogger
	{
	}
}
