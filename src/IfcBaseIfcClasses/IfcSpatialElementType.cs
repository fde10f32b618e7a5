/*
 * Abstract base for spatial element types, adding an ElementType label kept in Attributes.
 */
using System.Data.Common;

namespace Ifc.Base.IfcClasses {
	public abstract class IfcSpatialElementType : IfcTypeProduct {
		public IfcLabel ElementType { get => (IfcLabel)(string)(Attributes[@"ElementType"]); set => SetAttribute(@"ElementType", (string)value); }
	}
}
