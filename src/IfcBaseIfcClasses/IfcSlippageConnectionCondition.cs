/*
 * Stores slippage along X, Y and Z as nullable doubles in Attributes.
 */
using System.Data.Common;

namespace Ifc.Base.IfcClasses {
	public class IfcSlippageConnectionCondition : IfcStructuralConnectionCondition {
		/// <summary>
		/// The getter unboxes to double?, so a stored value of another numeric type, such as a
		/// boxed int, throws InvalidCastException.
		/// </summary>
		public IfcLengthMeasure SlippageX { get => (IfcLengthMeasure)(double?)(Attributes[@"SlippageX"]); set => SetAttribute(@"SlippageX", (double?)value); }
		public IfcLengthMeasure SlippageY { get => (IfcLengthMeasure)(double?)(Attributes[@"SlippageY"]); set => SetAttribute(@"SlippageY", (double?)value); }
		public IfcLengthMeasure SlippageZ { get => (IfcLengthMeasure)(double?)(Attributes[@"SlippageZ"]); set => SetAttribute(@"SlippageZ", (double?)value); }
	}
}
