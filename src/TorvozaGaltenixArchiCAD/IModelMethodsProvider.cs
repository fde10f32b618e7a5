using System.Collections.Generic;
using Integration.Concepts;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// Reads elements of one kind from the ArchiCAD model, with the given parameter read for each.
	/// </summary>
	public interface IModelMethodsProvider<out TItem> {
		IEnumerable<TItem> GetModelItems(GetZoneOption option, IExternalAttributeDefinition keyParameter);
	}
}
