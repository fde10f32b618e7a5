using System;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// The segment of an alignment for horizontally curved rails/railway tracks which is position locating and bounded between two IfcAlignmentCantSegment. The cant depends in curved alignment segments on the lateral acceleration, mostly but not necessarily up to the equilibrium cant, whereas in straight alignment segments the cant may vary lineary (unbalanced cant).
	/// </summary>
	/// <remarks>
	///  The IfcAlignmentCantSegment is used as a wrapper. Parameters like radius of curvature to describe one of the combined position elements see section 8.170 are introduced: for instance, the IfcAlignmentCantSegment.StartRadiusOfCurvature - http://iai.ifc-wiki.org/index.php/IfcAlignmentCantSegment.StartRadiusOfCurvature. The radius of curvature can also be further explicitly introduced in the subtypes using the IfcAlignmentCantSegment.DesignParameters attribute (http://www.buildingsmart-tech.org/ifc/IFC4/Add1/html/schema/ifcproductextension/lexical/ifcalignmentcantsegment.htm#designparameters) as an IfcCurveSegement, Cant2DVariable _http://www.buildingsmart-tech.org/ifc/IFC4/Add1/html/schema/ifcproductextension/lexical/ifccurvesegment.htm_
	/// </remarks>
	public class IfcAlignmentCantSegment : IfcAlignmentParameterSegment
	{
		/// <summary>
		/// Curvilinear distance along the measuring line from its beginning to the start of the IfcAlignmentParameterSegment. The parameter interpolation will use this as the start parameter value.
		/// </summary>
		/// <value>
		/// NUMBER / IfcLengthMeasure / 
		/// EXAMPLE 500,00 (500 m) if the predecessor seglength along is 500 m.
		/// </value>
		public IfcLengthMeasure StartDistAlong
		{
			// The stored value must be a boxed double or null. Any other boxed numeric type makes
			// this unbox throw InvalidCastException.
			get => (IfcLengthMeasure)(double?)this.Attributes["StartDistAlong"];
			set => this.SetAttribute("StartDistAlong", (double?)value);
		}

		/// <summary>
		/// The horizontal length of the IfcAlignmentCantSegment measured in the IfcAlignment.Axis plan. It must be positive (>0).
		/// </summary>
		/// <value>
		/// NUMBER / IfcNonNegativeLengthMeasure / 
		/// EXAMPLE 45,84 (45,84 m), if the segmentLength is 45,84 m 
		/// </value>
		public IfcNonNegativeLengthMeasure HorizontalLength
		{
			// No check for a value greater than zero is made on read or write. The stored double
			// passes through as is.
			get => (IfcNonNegativeLengthMeasure)(double?)this.Attributes["HorizontalLength"];
			set => this.SetAttribute("HorizontalLength", (double?)value);
		}

		/// <summary>
		/// The height of the left rail above the cant base line at the start of the IfcAlignmentCantSegment measured perpendicularly to the IfcAlignment.Axis. It is the first value that must be supplied by the client application, where there is an IfcAlignmentCantSegment and no prior segment. Where the preceeding segment ends with the IfcAlignmentCantSegment then the value must be the same as the end height of the preceeding IfcAlignmentCantSegment. It may be positive, negative or zero.
		/// </summary>
		/// <value>
		/// SELECT of NUMBER / IfcLengthMeasure / 
		/// EXAMPLE 0,150 (150 mm), if the product is represented by a vertical alignment, and the height of the
		/// representation is 150 mm.
		/// </value>
		public IfcLengthMeasure StartCantLeft
		{
			// The cant values are read independently, so nothing here keeps StartCantLeft equal to
			// the previous segment's end value.
			get => (IfcLengthMeasure)(double?)this.Attributes["StartCantLeft"];
			set => this.SetAttribute("StartCantLeft", (double?)value);
		}

		/// <summary>
		/// The height of the left rail above the cant base line at the end of the IfcAlignmentCantSegment measured perpendicularly to the IfcAlignment.Axis. It may be positive, negative or zero.
		/// </summary>
		/// <value>
		/// SELECT of NUMBER / IfcLengthMeasure / 
		/// EXAMPLE 0,150 (150 mm), if the product is represented by a vertical alignment, and the height of the
		/// representation is 150 mm.
		/// </value>
		public IfcLengthMeasure EndCantLeft
		{
			// As with the other lengths, the unbox to double? throws if the store holds a
			// non-double number.
			get => (IfcLengthMeasure)(double?)this.Attributes["EndCantLeft"];
			set => this.SetAttribute("EndCantLeft", (double?)value);
		}

		/// <summary>
		/// The height of the right rail above the cant base line at the start of the IfcAlignmentCantSegment measured perpendicularly to the IfcAlignment.Axis. It is the first value that must be supplied by the client application, where there is an IfcAlignmentCantSegment and no prior segment. Where the preceeding segment ends with the IfcAlignmentCantSegment then the value must be the same as the end height of the preceeding IfcAlignmentCantSegment. It may be positive, negative or zero.
		/// </summary>
		/// <value>
		/// SELECT of NUMBER / IfcLengthMeasure / 
		/// EXAMPLE 0,150 (150 mm), if the product is represented by a vertical alignment, and the height of the
		/// representation is 150 mm.
		/// </value>
		public IfcLengthMeasure StartCantRight
		{
			// Negative and zero heights pass through unchanged, as the summary allows.
			get => (IfcLengthMeasure)(double?)this.Attributes["StartCantRight"];
			set => this.SetAttribute("StartCantRight", (double?)value);
		}

		/// <summary>
		/// The height of the right rail above the cant base line at the end of the IfcAlignmentCantSegment measured perpendicularly to the IfcAlignment.Axis. It may be positive, negative or zero.
		/// </summary>
		/// <value>
		/// SELECT of NUMBER / IfcLengthMeasure / 
		/// EXAMPLE 0,150 (150 mm), if the product is represented by a vertical alignment, and the height of the
		/// representation is 150 mm.
		/// </value>
		public IfcLengthMeasure EndCantRight
		{
			// The value round-trips as a nullable double through the attribute store.
			get => (IfcLengthMeasure)(double?)this.Attributes["EndCantRight"];
			set => this.SetAttribute("EndCantRight", (double?)value);
		}

		/// <summary>
		/// Identifies the predefined types of a vertical aligment cant segment type from which the type required may be set.
		/// </summary>
		/// <value>
		/// BLOSSCURVE, COSINECURVE, CLOTHOIDCURVE, CUBIC, HELMERTCURVE, SINECURVE, VIENNESEBEND, USERDEFINED, NOTDEFINED
		/// </value>
		/// <remarks>
		/// Predefined generic types for vertical alignment cant segment type that are specified in an enumeration. There may be a property set given specifically for the predefined types.
		/// </remarks>
		public IfcAlignmentCantSegmentTypeEnum PredefinedType
		{
			// This property is non-nullable: unset or unknown stored values read as BLOSSCURVE.
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// Only an exact, case-sensitive member name is parsed. Anything else falls
				// through.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAlignmentCantSegmentTypeEnum), temp))
				{
					return (IfcAlignmentCantSegmentTypeEnum)Enum.Parse(typeof(IfcAlignmentCantSegmentTypeEnum), str);
				}
				if(temp is IfcAlignmentCantSegmentTypeEnum)
				{
					return (IfcAlignmentCantSegmentTypeEnum)temp;
				}
				// An unset segment type cannot be told apart from an explicit BLOSSCURVE.
				return IfcAlignmentCantSegmentTypeEnum.BLOSSCURVE;
			}
			
			set
			{
				SetAttribute("PredefinedType", value); 
			}
		}
	}
}
