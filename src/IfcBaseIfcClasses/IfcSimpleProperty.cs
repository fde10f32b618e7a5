namespace Ifc.Base.IfcClasses
{
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSimpleProperty
	/// </summary>
	public abstract partial class IfcSimpleProperty : IfcProperty
	{
	}
}
