namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Abstract base for the geometric items. It adds nothing to IfcRepresentationItem.
	/// </summary>
	public abstract class IfcGeometricRepresentationItem : IfcRepresentationItem
	{
	}
}
