using System.Collections.Generic;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// Selects objects in ArchiCAD's model by their element GUIDs (in the zone given, if any).
	/// </summary>
	public interface ICanSelectObjectsInModel {
		void SelectObjectsInModel(IEnumerable<string> objectGuids, string zoneId);
	}
}
