
namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// An object/element in the product structure representing the section of that positioning structure that describes the geometric reference as plan curve for road an/or rail alignments.
	/// </summary>
	/// <remarks>
	///  As the basic element in the product structure only describes location in one dimension, the actual horizontal alignment comprises multiple IfcAlignmentHorizontalSegment pieces, typed equivalent to an IfcCurveSegement.
	/// </remarks>
	public class IfcAlignmentHorizontal : IfcLinearElement
	{
	}
}
