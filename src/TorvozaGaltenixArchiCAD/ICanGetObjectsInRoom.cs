using System.Collections.Generic;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// Reads the objects placed in a zone, each with the value of the given key parameter.
	/// </summary>
	public interface ICanGetObjectsInRoom {
		IEnumerable<AcObjectInstance> GetObjectsInRoom(AcZoneItem zone, string keyParameterId);
	}

	/// <summary>
	/// An object of the model: its element GUID and the value of the key parameter read.
	/// </summary>
	public class AcObjectInstance {
		public AcObjectInstance(string guid, string keyParamValue) {
			Guid = guid;
			KeyParamValue = keyParamValue;
		}

		public string Guid { get; }

		public string KeyParamValue { get; }
	}
}
