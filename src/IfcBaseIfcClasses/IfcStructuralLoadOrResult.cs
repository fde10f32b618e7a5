namespace Ifc.Base.IfcClasses
{
	public abstract class IfcStructuralLoadOrResult : IfcStructuralLoad
	{
		protected IfcStructuralLoadOrResult()
		{
		}
	}
}
