namespace Ifc.Base.IfcClasses
{
	using System.Xml.Serialization;
	using Ifc.Base.ClassExtensions;

	/// <summary>
	/// IfcSimpleProperty
	/// </summary>
	public abstract partial class IfcSimpleProperty : IfcProperty
	{
	}
}
