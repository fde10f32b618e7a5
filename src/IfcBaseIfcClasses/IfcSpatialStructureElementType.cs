/*
 * Abstract spatial structure element type that adds no members of its own.
 */
using System.Data.Common;

namespace Ifc.Base.IfcClasses {
	public abstract class IfcSpatialStructureElementType : IfcSpatialElementType {
	}
}
