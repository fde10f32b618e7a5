/*
 * Concrete shape model that adds nothing beyond IfcShapeModel.
 */
namespace Ifc.Base.IfcClasses
{
	using System.Xml.Serialization;

	/// <summary>
	/// IfcShapeRepresentation
	/// </summary>
	public partial class IfcShapeRepresentation : IfcShapeModel
	{
		public IfcShapeRepresentation() {}
	}
}
