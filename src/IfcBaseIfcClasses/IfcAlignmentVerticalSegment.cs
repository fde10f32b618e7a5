using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// The segment of a 2D vertical alignment which is position locating and bounded between two IfcAlignmentVerticalSegment. The vertical alignment may get its 3rd position dimension with help of a 3D cant definition.
	/// </summary>
	/// <remarks>
	///  The IfcAlignmentVerticalSegment is used as a wrapper. Parameters like radius of curvature to describe one of the combined position elements see section 8.168 are introduce for instance, the IfcAlignmentVerticalSegment.StartRadiusOfCurvature - http://iai.ifc-wiki.org/index.php/IfcAlignmentVerticalSegment.StartRadiusOfCurvature, The radius of curvature can also be further explicitly introduced in the subtypes using the IfcAlignmentVerticalSegment.DesignParameters attribute (http://www.iai.ifc-wiki.org/index.php/IfcAlignmentVerticalSegment/) as an IfcCurveSegement, Trajectory2DVariable _http://www.iai.ifc-wiki.org/index.php/IfcCurveSegment/_
	/// </remarks>
	public class IfcAlignmentVerticalSegment : IfcAlignmentParameterSegment
	{
		/// <summary>
		/// Curvilinear distance along the measuring line from its beginning to the start height of the IfcAlignmentParameterSegment. The parameter interpolation will use this as the start parameter value. BuildingSMART Definition: Distance along the vertical alignment curve or possibly straight line measured from the beginning of the vertical alignment to the start of the vertical segment.
		/// </summary>
		/// <value>
		/// NUMBER / IfcLengthMeasure / 
		/// EXAMPLE 4032,98 (4 km 32 m 98 mm), if the vertical transition curve is at its 4 km 32 m 98 mm mark of the vertical alignment. 
		/// </value>
		public IfcLengthMeasure StartDistAlong
		{
			// A stored value other than a boxed double or null makes this unbox throw
			// InvalidCastException.
			get => (IfcLengthMeasure)(double?)this.Attributes["StartDistAlong"];
			set => this.SetAttribute("StartDistAlong", (double?)value);
		}

		/// <summary>
		/// The horizontal length of the IfcAlignmentVerticalSegment measured in the plan, perpendicular to the elevation and the IfcAlignment.CurveAxis. It must be positive (>0).
		/// </summary>
		/// <value>
		/// NUMBER / IfcNonNegativeLengthMeasure / 
		/// EXAMPLE 36 (36 m), for a horizontal span or vertical profile line e.g. of a pedestrian pathway on a steep hill.
		/// </value>
		public IfcNonNegativeLengthMeasure HorizontalLength
		{
			// The value is not checked to be greater than zero on read or write.
			get => (IfcNonNegativeLengthMeasure)(double?)this.Attributes["HorizontalLength"];
			set => this.SetAttribute("HorizontalLength", (double?)value);
		}

		/// <summary>
		/// BuildingSMART Definition: Height of the expressed start point of track centre line intersection with the vertical curve measured against the BaseDTM of the stationed rail alignment, that is the reference to the level position of the vertical curve at the start distance along the horizontal alignment. Negative height values denoting the location under a reference point or level, for example, subsoil water, in a mine or a cavern. A height value of zero is also allowed (but not used very often). 
		/// </summary>
		/// <value>
		/// SELECT of NUMBER / IfcLengthMeasure / 
		/// EXAMPLE 0,150 (150 mm), if the product is represented by a vertical alignment, and the height of the
		/// representation is 150 mm.
		/// </value>
		public IfcLengthMeasure StartHeight
		{
			// Negative, zero and positive heights all pass through unchanged.
			get => (IfcLengthMeasure)(double?)this.Attributes["StartHeight"];
			set => this.SetAttribute("StartHeight", (double?)value);
		}

		/// <summary>
		/// Gradient of the tangent to the track centre line at the start of the vertical segment. The value defined may be less than zero (negative values).
		/// </summary>
		/// <value>
		/// NUMBER / IfcRatioMeasure / 
		/// </value>
		public IfcRatioMeasure StartGradient
		{
			// A gradient is a ratio, so a rise of 2 m over 100 m is stored as 0.02.
			get => (IfcRatioMeasure)(double?)this.Attributes["StartGradient"];
			set => this.SetAttribute("StartGradient", (double?)value);
		}

		/// <summary>
		/// The end slope expressed by the tangent vector in the corresponding point on the vertical alignment. Positive and negative values give the direction of the climb expressed as a measurement of the vertical rise of the terrain per unit horizontal length variable y depending on variable x.
		/// </summary>
		/// <value>
		/// NUMBER / IfcRatioMeasure / 
		/// </value>
		public IfcRatioMeasure EndGradient
		{
			// This is read independently of StartGradient; no continuity with neighbouring
			// segments is enforced here.
			get => (IfcRatioMeasure)(double?)this.Attributes["EndGradient"];
			set => this.SetAttribute("EndGradient", (double?)value);
		}

		/// <summary>
		/// The radius of curvature expressing a reciprocal curvature related to the design parameters measured in meters m2. The radius of curvature expresses BuildingSMART Definition: The parameter length expressed by the square root of the radius curvature value. The radius of the curvature is measured in the radial direction perpendicular to the direction in 3D 0,1,0 direction.
		/// </summary>
		/// <value>
		/// SELECT of NUMBER / IfcLengthMeasure / 
		/// EXAMPLE 600 (6 m), if the distance of the centroid is 6 m, measured as radius of the horizontaly curved plan alignment. 
		/// </value>
		public IfcLengthMeasure RadiusOfCurvature
		{
			// The raw stored double is returned with no unit conversion.
			get => (IfcLengthMeasure)(double?)this.Attributes["RadiusOfCurvature"];
			set => this.SetAttribute("RadiusOfCurvature", (double?)value);
		}

		/// <summary>
		/// Identifies the predefined types of a vertical aligment segment type from which the type required may be set.
		/// </summary>
		/// <value>
		/// CIRCULARARC, CLOTHOID, PARABOLICARC, LINE, USERDEFINED, NOTDEFINED
		/// </value>
		/// <remarks>
		/// Predefined generic types for vertical alignment segment type that are specified in an enumeration. There may be a property set given specifically for the predefined types.
		/// </remarks>
		public IfcAlignmentVerticalSegmentTypeEnum PredefinedType
		{
			// The getter is non-nullable; unset or unrecognised values read as CIRCULARARC.
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// Only exact, case-sensitive member names are parsed.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAlignmentVerticalSegmentTypeEnum), temp))
				{
					return (IfcAlignmentVerticalSegmentTypeEnum)Enum.Parse(typeof(IfcAlignmentVerticalSegmentTypeEnum), str);
				}
				if(temp is IfcAlignmentVerticalSegmentTypeEnum)
				{
					return (IfcAlignmentVerticalSegmentTypeEnum)temp;
				}
				// An unset type cannot be told apart from a stored CIRCULARARC.
				return IfcAlignmentVerticalSegmentTypeEnum.CIRCULARARC;
			}
			
			set
			{
				SetAttribute("PredefinedType", value); 
			}
		}
	}
}
