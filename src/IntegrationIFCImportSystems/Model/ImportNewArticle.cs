/*
 * Stands for an article still to be created. Its null Article makes ImportComponentPersister
 * create one, and Label prefixes the upper-cased localized LANG_NEW text.
 */
using Domain;
using Languages;

namespace Integration.IFCImport.Systems.Model
{
	public class ImportNewArticle : IImportArticle
	{
		public ImportNewArticle(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public string Label
		{
			get { return string.Format("[{0}]: {1}", Language.GetLang("LANG_NEW").ToUpper(), Name); }
		}

		public Article Article { get { return null; } }
	}
}
