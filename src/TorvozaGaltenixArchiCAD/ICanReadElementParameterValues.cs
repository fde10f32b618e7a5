using System.Collections.Generic;

namespace Torvoza.Galtenix.ArchiCAD {
	/// <summary>
	/// Reads the values of a parameter (property) of a model element; an element without it gives
	/// none.
	/// </summary>
	public interface ICanReadElementParameterValues {
		IEnumerable<AcParameterValue> GetParameterValues(string elementId, string parameterId);
	}

	/// <summary>
	/// One value of an element parameter; the default value is an undefined one.
	/// </summary>
	public struct AcParameterValue {
		public AcParameterValue(string value) {
			Value = value;
			IsDefined = true;
		}

		public bool IsDefined { get; }

		public string Value { get; }
	}
}
