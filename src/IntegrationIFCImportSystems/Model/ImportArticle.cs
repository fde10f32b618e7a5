/*
 * Wraps an existing Article so the import lists can show and select it. Label reads, for example,
 * "1.2: Pump (100)", built from the classification number, the name and the number.
 */
using Domain;

namespace Integration.IFCImport.Systems.Model
{
	public class ImportArticle : IImportArticle
	{
		private readonly Article article;

		public ImportArticle(Article article)
		{
			this.article = article;
		}

		public string Name
		{
			get { return article.Name; }
		}

		public string Label
		{
			get { return string.Format("{0}: {1} ({2})", article.ClassificationNumber, article.Name, article.Number); }
		}

		public Article Article
		{
			get { return article; }
		}
	}
}
