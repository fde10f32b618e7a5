/*
 * T-shaped profile whose nine dimensions, slopes and radii are stored in the attribute store as
 * nullable doubles and converted to measure types on access, each property independently of the
 * others.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcTShapeProfileDef : IfcParameterizedProfileDef
	{
		public  IfcPositiveLengthMeasure Depth
		{
			// Each getter unboxes the stored object to double?, so null is accepted but a stored
			// int or float throws InvalidCastException before the measure conversion runs.
			get { return (IfcPositiveLengthMeasure)(System.Nullable<double>)Attributes["Depth"]; }
			// Each setter converts the measure to double? before storing, so the store holds plain
			// numbers or null rather than measure objects.
			set { SetAttribute("Depth", (System.Nullable<double>)value); }
		}
		public  IfcPositiveLengthMeasure FlangeWidth
		{
			get { return (IfcPositiveLengthMeasure)(System.Nullable<double>)Attributes["FlangeWidth"]; }
			set { SetAttribute("FlangeWidth", (System.Nullable<double>)value); }
		}
		public  IfcPositiveLengthMeasure WebThickness
		{
			get { return (IfcPositiveLengthMeasure)(System.Nullable<double>)Attributes["WebThickness"]; }
			set { SetAttribute("WebThickness", (System.Nullable<double>)value); }
		}
		public  IfcPositiveLengthMeasure FlangeThickness
		{
			get { return (IfcPositiveLengthMeasure)(System.Nullable<double>)Attributes["FlangeThickness"]; }
			set { SetAttribute("FlangeThickness", (System.Nullable<double>)value); }
		}
		public  IfcNonNegativeLengthMeasure FilletRadius
		{
			get { return (IfcNonNegativeLengthMeasure)(System.Nullable<double>)Attributes["FilletRadius"]; }
			set { SetAttribute("FilletRadius", (System.Nullable<double>)value); }
		}
		public  IfcNonNegativeLengthMeasure FlangeEdgeRadius
		{
			get { return (IfcNonNegativeLengthMeasure)(System.Nullable<double>)Attributes["FlangeEdgeRadius"]; }
			set { SetAttribute("FlangeEdgeRadius", (System.Nullable<double>)value); }
		}
		public  IfcNonNegativeLengthMeasure WebEdgeRadius
		{
			get { return (IfcNonNegativeLengthMeasure)(System.Nullable<double>)Attributes["WebEdgeRadius"]; }
			set { SetAttribute("WebEdgeRadius", (System.Nullable<double>)value); }
		}
		public  IfcPlaneAngleMeasure WebSlope
		{
			get { return (IfcPlaneAngleMeasure)(System.Nullable<double>)Attributes["WebSlope"]; }
			set { SetAttribute("WebSlope", (System.Nullable<double>)value); }
		}
		public  IfcPlaneAngleMeasure FlangeSlope
		{
			get { return (IfcPlaneAngleMeasure)(System.Nullable<double>)Attributes["FlangeSlope"]; }
			set { SetAttribute("FlangeSlope", (System.Nullable<double>)value); }
		}
	}
}
