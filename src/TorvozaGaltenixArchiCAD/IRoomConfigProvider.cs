using Integration.Concepts;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// The attribute configuration that links ArchiCAD zones to galteNix rooms, as currently chosen.
	/// </summary>
	public interface IRoomConfigProvider {
		IAttributeConfigurationExtended GetCurrentConfig();
	}
}
