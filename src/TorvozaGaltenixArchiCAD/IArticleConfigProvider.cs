using Integration.Concepts;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// The attribute configuration that links ArchiCAD objects to galteNix articles, as currently chosen.
	/// </summary>
	public interface IArticleConfigProvider {
		IAttributeConfigurationExtended GetCurrentConfig();
	}
}
