namespace Ifc.Base.IfcClasses
{
	public abstract partial class IfcPoint : IfcGeometricRepresentationItem, IfcGeometricSetSelect, ISelectClass, IInstance, IfcPointOrVertexPoint
	{
	}
}
