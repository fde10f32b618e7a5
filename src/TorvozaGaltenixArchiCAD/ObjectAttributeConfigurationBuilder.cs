using Desktop.Common.Registry;
using Domain;
using Frontend.Infrastructure.Preferences;
using Torvoza.Galtenix.ArchiCAD.Classes;
using Torvoza.Galtenix.ORM;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// The configurations linking ArchiCAD objects to galteNix articles ("ac-object").
	/// </summary>
	public sealed class ObjectAttributeConfigurationBuilder : AcAttributeConfigurationBuilder {
		public ObjectAttributeConfigurationBuilder(ArticleConfigurationAttributeDefinitionManager galtenixAttributeManager, IUserPermission currentUser,
			IUserPreferenceService userPreferenceService, IItemCache cache, AcExternalArticleAttributeManager externalAttributeManager)
			: base(galtenixAttributeManager, currentUser, Registry.Key.ArticleConfiguration, userPreferenceService, cache, externalAttributeManager) {
		}

		protected override string Type => ArchicadAttributeConfigurationTypes.Article;
	}
}
