using System.Collections.Generic;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// Reads objects of ArchiCAD's model, each with the value of the given key parameter.
	/// </summary>
	public interface ICanGetObjects {
		IEnumerable<AcObjectInstance> GetObjects(GetObjectsOption option, string keyParameterId);
	}

	/// <summary>
	/// Which objects of the model an object query reads.
	/// </summary>
	public enum GetObjectsOption {
		Selected
	}
}
