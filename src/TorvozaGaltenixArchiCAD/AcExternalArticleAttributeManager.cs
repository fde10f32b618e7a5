using Torvoza.Galtenix.ArchiCAD.Classes;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// The object parameters of ArchiCAD the article configurations map to.
	/// </summary>
	public sealed class AcExternalArticleAttributeManager : AcExternalAttributeManager {
		public AcExternalArticleAttributeManager() : base(ArchicadAttributeConfigurationNames.Article) {
		}
	}
}
