using System;
using System.Data;
using System.Reflection;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// The segment of a 2D plan alignment which is position locating and bounded between two IfcAlignmentHorizontalSegment. The horizontal alignment may get a 3D property with help of a cant (for rail and track tolerance calculations).
	/// </summary>
	/// <remarks>
	///  The IfcAlignmentHorizontalSegment is used as a wrapper. Parameters like radius of curvature to describe one of the combined position elements see section 8.167 are introduced: for instance, the IfcAlignmentHorizontalSegment.StartRadiusOfCurvature - http://iai.ifc-wiki.org/index.php/IfcAlignmentHorizontalSegment.StartRadiusOfCurvature. The radius of curvature can also be further explicitly introduced in the subtypes using the IfcAlignmentHorizontalSegment.DesignParameters attribute (http://www.buildingsmart-tech.org/ifc/IFC4/Add1/html/schema/ifcproductextension/lexical/ifcalignmenthorizontalsegment.htm#designparameters) as an IfcCurveSegement: Trajectory2DVariable _http://www.buildingsmart-tech.org/ifc/IFC4/Add1/html/schema/ifcproductextension/lexical/ifccurvesegment.htm_
	/// </remarks>
	public class IfcAlignmentHorizontalSegment : IfcAlignmentParameterSegment
	{
		/// <summary>
		/// The direction angle at the start point of the segment.
		/// </summary>
		/// <value>
		/// NUMBER / IfcPlaneAngleMeasure / 
		/// EXAMPLE 22,2388 (22 gon 23 cgon 88 mgon), if the plan direction at the smaller measurement is 22,2388 gons.
		/// </value>
		public IfcPlaneAngleMeasure StartDirection
		{
			// This is read as a raw double; no unit or range conversion is applied, so a gon value
			// such as 22.2388 comes back as 22.2388.
			get => (IfcPlaneAngleMeasure)(double?)this.Attributes["StartDirection"];
			set => this.SetAttribute("StartDirection", (double?)value);
		}

		/// <summary>
		/// The start radius of curvature of the segment. BuildingSMART Definition: The radius of curvature expressing a reciprocal curvature at the StartPoint, measured in the radial direction perpendicular to the tangent (direction). Both left and right curves start positive. The radius value is always positive. If the bend is flowing to the left, the radius of curvature is defined positive. If the bend is flowing to the right, the radius of curvature is defined negative, default value 0 (zero).
		/// </summary>
		/// <value>
		/// SELECT of NUMBER / IfcLengthMeasure / 
		/// EXAMPLE 600 (6 m), if the distance of the centroid is 6 m, measured as radius of the horizontaly curved plan alignment. 
		/// </value>
		public IfcLengthMeasure StartRadiusOfCurvature
		{
			// The sign carries the bend direction, so negating the stored value flips left and
			// right.
			get => (IfcLengthMeasure)(double?)this.Attributes["StartRadiusOfCurvature"];
			set => this.SetAttribute("StartRadiusOfCurvature", (double?)value);
		}

		/// <summary>
		/// The end radius of curvature of the segment. BuildingSMART Definition: The radius of curvature expressing a reciprocal curvature at the endpoint, measured in the radial direction perpendicular to the direction (at that place). The value is defined the same way as for startRadiusOfCurvature (positive if curvature left, negative if curvature right). A value 0,0 resp. Else LENGTHUNITS zero may be used to denote a segment with no curvature (a straight segment). It is same value as for startRadiusOfCurvature in case of IfcLineSegment2D or IfcCircularArcSegment2D. In case of a coblending (two curves with equal radius) or cloion clothoide curves.
		/// </summary>
		/// <value>
		/// SELECT of NUMBER / IfcLengthMeasure / 
		/// EXAMPLE 600 (6 m), if the distance of the centroid is 6 m, measured as radius of the horizontaly curved plan alignment. 
		/// </value>
		public IfcLengthMeasure EndRadiusOfCurvature
		{
			// The end radius is read independently of the start radius; nothing here keeps them
			// equal for straight or arc segments.
			get => (IfcLengthMeasure)(double?)this.Attributes["EndRadiusOfCurvature"];
			set => this.SetAttribute("EndRadiusOfCurvature", (double?)value);
		}

		/// <summary>
		/// Curvilinear distance along the measuring line from its beginning to the start point of the IfcAlignmentHorizontalSegment. The segmentLength must be explicitly set (mandatory). BuildingSMART Definition: Distance along the plan alignment measured from the beginning of the stationed horizontal alignment to the start of the IfcAlignmentHorizontalSegment. It must at least be defined for the linear segments. Legacy values may be used. Non existing or zero legacies may be used if stated in the Documentation.
		/// </summary>
		/// <value>
		/// NUMBER / IfcNonNegativeLengthMeasure / 
		/// EXAMPLE 65,7 (65,7 m), if the segmentLength is 65,7 mm. 
		/// </value>
		public IfcNonNegativeLengthMeasure SegmentLength
		{
			// A stored non-double number makes the unbox to double? throw InvalidCastException.
			get => (IfcNonNegativeLengthMeasure)(double?)this.Attributes["SegmentLength"];
			set => this.SetAttribute("SegmentLength", (double?)value);
		}

		/// <summary>
		/// The height of gravity center line in segments with horizontal tilts (encountered for example at motorway intersections and motorway exits or downhill motorways after its minimum cut and cover cross section maximum y height) which is greater than zero. Caution: All segmentStartRadiusOfCurvature and segmentEndRadiusOfCurvature values in that segment must then also be redefined (shortened radius).
		/// </summary>
		/// <value>
		/// SELECT of NUMBER / IfcPositiveLengthMeasure / 
		/// EXAMPLE 120,78 (12 cm 78 mm), if the height of the centerline of a motorway segment is 120,78 mm. 
		/// </value>
		public IfcPositiveLengthMeasure GravityCenterLineHeight
		{
			// No positivity check is made here, despite the measure type's name.
			get => (IfcPositiveLengthMeasure)(double?)this.Attributes["GravityCenterLineHeight"];
			set => this.SetAttribute("GravityCenterLineHeight", (double?)value);
		}

		/// <summary>
		/// Identifies the predefined types of a horizontal aligment segment segment type from which the type required may be set.
		/// </summary>
		/// <value>
		/// CIRCULARARC, CLOTHOID, CUBIC, HELMERTCURVE, LINE, BLOSSCURVE, COSINECURVE, HELMERTCURVE, SINECURVE, VIENNESEBEND, USERDEFINED, NOTDEFINED
		/// </value>
		/// <remarks>
		/// Predefined generic types for horizontal alignment segment type are those that are specified in an enumeration. There may be a property set given specifically for the predefined types.
		/// </remarks>
		public IfcAlignmentHorizontalSegmentTypeEnum PredefinedType
		{
			// The getter is non-nullable; unset or unknown values read as BLOSSCURVE.
			get
			{
				var temp = this.Attributes["PredefinedType"];
				// An exact member-name match is required, so numeric or differently cased strings
				// take the fallback.
				if (temp is string str && !string.IsNullOrEmpty(str) && Enum.IsDefined(typeof(IfcAlignmentHorizontalSegmentTypeEnum), temp))
				{
					return (IfcAlignmentHorizontalSegmentTypeEnum)Enum.Parse(typeof(IfcAlignmentHorizontalSegmentTypeEnum), str);
				}
				if(temp is IfcAlignmentHorizontalSegmentTypeEnum)
				{
					return (IfcAlignmentHorizontalSegmentTypeEnum)temp;
				}
				return IfcAlignmentHorizontalSegmentTypeEnum.BLOSSCURVE;
			}
			
			set
			{
				SetAttribute("PredefinedType", value); 
			}
		}

		/// <summary>
		/// The start point of the segment.
		/// </summary>
		private IfcCartesianPoint refStartPoint;
		/// <summary>
		/// The start point of the segment.
		/// </summary>
		public IfcCartesianPoint StartPoint 
		{
			// EnsureLoaded runs first so that refStartPoint reflects the stored row before it is
			// tested for null.
			get
			{
				this.EnsureLoaded();
				if (refStartPoint == null)
				{
					return null;
				}
				// The cached point is resolved through the store on every read rather than
				// returned directly.
				return ObjectStore.Get<IfcCartesianPoint>(refStartPoint);
			}
			set 
			{
				// The store is written before the cached field, so if that call throws, the field
				// keeps its previous point. The returned id is not used.
				long instId = ObjectStore.SetInstanceAttribute(this, "StartPoint", value);
				refStartPoint = value;
			}
		}

		/// <summary>
		/// This loads the cached reference from the row after the base class has loaded its own
		/// values.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection cs = row.Table.Columns;
			long? refStartPointId = null;
			// The column may be absent from the row's table. Without the check, Field would throw
			// ArgumentException.
			if (cs.Contains("StartPoint"))
			{
				refStartPointId = row.Field<long?>("StartPoint");
			}
			// A null id leaves any existing refStartPoint untouched instead of clearing it.
			if (refStartPointId.HasValue)
			{
				refStartPoint = ObjectStore.Get<IfcCartesianPoint>(refStartPointId.Value, false, null);
			}
		}
	}
}
