/*
 * Maps a 2D offset curve's Distance and SelfIntersect onto nullable double and bool entries in the
 * attribute map.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcOffsetCurve2D : IfcOffsetCurve
	{
		public IfcLengthMeasure Distance
		{
			get
			{
				return (double?)Attributes["Distance"];
			}
			set
			{
				SetAttribute<double?>("Distance", value);
			}
		}
		public IfcLogical SelfIntersect
		{
			get
			{
				return (bool?)Attributes["SelfIntersect"];
			}
			set
			{
				SetAttribute<bool?>("SelfIntersect", value);
			}
		}
	}
}
