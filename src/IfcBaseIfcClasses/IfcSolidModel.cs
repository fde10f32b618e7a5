/*
 * Abstract base for solid models, usable wherever IfcBooleanOperand or IfcSolidOrShell is
 * expected.
 */
using System.Data.Common;

namespace Ifc.Base.IfcClasses {
	public abstract class IfcSolidModel : IfcGeometricRepresentationItem, IfcBooleanOperand, IfcSolidOrShell {
	}
}
