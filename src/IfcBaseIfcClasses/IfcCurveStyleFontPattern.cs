/*
 * One dash of a curve font pattern: a visible segment length and an invisible one, each stored as
 * a nullable double and converted to its measure type on read.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcCurveStyleFontPattern : Ifc.Base.IfcClasses.IfcPresentationItem
	{

		public IfcLengthMeasure VisibleSegmentLength
		{
			get { return (IfcLengthMeasure)((double?)Attributes["VisibleSegmentLength"]); }
			set { SetAttribute("VisibleSegmentLength", (double?)value); }
		}

		public IfcPositiveLengthMeasure InvisibleSegmentLength
		{
			get { return (IfcPositiveLengthMeasure)((double?)Attributes["InvisibleSegmentLength"]); }
			set { SetAttribute("InvisibleSegmentLength", (double?)value); }
		}

	}
}
