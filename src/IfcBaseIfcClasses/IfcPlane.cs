namespace Ifc.Base.IfcClasses
{
	public partial class IfcPlane : IfcElementarySurface
	{
	}
}
