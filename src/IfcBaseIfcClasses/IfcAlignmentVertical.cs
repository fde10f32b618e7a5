
namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// An object/element in the product structure representing the vertical profile describing the height location of the horizontal track alignment itself or a road representation, often measured (in Europe) in the plan dimensions and not in the 3D length of the horizontal alignment or 3D length of the rail track.
	/// </summary>
	/// <remarks>
	///  As basic element in the product structure only describes location in one dimension, the actual vertical alignment comprises multiple IfcAlignmentVerticalSegment. of the same alignment giving x, y and z components of the local plan and vertical alignment 3D representing cartesian coordinate system at any position along the horizontal and vertical alignments.
	/// 
	/// The cylindrical positioning is described relating to the plan of the horizontal alignment.
	/// 
	/// For subsequent operations, other positons can be calculated from the vertical plan of the rail alignment which is placed by this positioning element along the horizontal alignment using a orientated cartesian point.
	/// 
	/// On a curved horizontal segment close to the edge of a curving rail or rail track system (including a large bored tunnel which can counter British rail and track-work practice), at each vertical segment along, the end/start node on the terminating horizontal plan curve.
	/// 
	/// In accordance with the cant and the vertical alignment, the center of the 3 dimensional cross section of a rail track element will be will be given by the intersection of its plan with the relevant vertical profiles. Those vertical profiles come from either vertical branches of the 'Vertical Alignment' item or its dependent 'Cant' item, thus 2D vertical alignments and 3D cant s values.
	/// 
	/// In case of curved rail track (which is assumed to be the vertical position of the center of gravity of the rail track element cross section), the cant value or typed profile is not applied: when left handed < 0 or right handed > 0 and absolute value > 0.0.
	/// 
	/// The manner of placement of the DTM and the rail profile, for both internal and external rails, involves circular and cylindrical transformations.
	/// </remarks>
	public class IfcAlignmentVertical : IfcLinearElement
	{
	}
}
