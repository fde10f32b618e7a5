/*
 * Abstract structural action carrying a DestabilizingLoad flag stored in Attributes as a nullable
 * bool.
 */
using System.Data.Common;

namespace Ifc.Base.IfcClasses {
	public abstract class IfcStructuralAction : IfcStructuralActivity {
		public IfcBoolean DestabilizingLoad { get => (IfcBoolean)(bool?)(Attributes[@"DestabilizingLoad"]); set => SetAttribute(@"DestabilizingLoad", (bool?)value); }
	}
}
