using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcPropertyTemplateDefinition
	/// </summary>
	public abstract class IfcPropertyTemplateDefinition : IfcPropertyDefinition
	{
		#region Inverse attribute collections
		#endregion
	}
}
