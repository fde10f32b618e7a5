using System.Collections.Generic;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// Reads the zones selected in ArchiCAD's model.
	/// </summary>
	public interface ICanGetSelectedZones {
		IEnumerable<AcZoneItem> GetSelectedZones();
	}
}
