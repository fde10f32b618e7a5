using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcQuantitySet
	/// </summary>
	public abstract class IfcQuantitySet : IfcPropertySetDefinition
	{
		#region Accessors

		#endregion
	}
}
