using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public partial class IfcAsymmetricIShapeProfileDef : IfcParameterizedProfileDef {
		/// <summary>
		/// Width of the lower flange.
		/// </summary>
		public IfcPositiveLengthMeasure BottomFlangeWidth {
			// Measures are stored as nullable doubles, so an unset attribute reads back as null
			// through the cast.
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["BottomFlangeWidth"]; }
			set { SetAttribute("BottomFlangeWidth", (double?)value); }
		}
		/// <summary>
		/// Overall depth of the I shape.
		/// </summary>
		public IfcPositiveLengthMeasure OverallDepth {
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["OverallDepth"]; }
			set { SetAttribute("OverallDepth", (double?)value); }
		}
		/// <summary>
		/// Thickness of the web.
		/// </summary>
		public IfcPositiveLengthMeasure WebThickness {
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["WebThickness"]; }
			set { SetAttribute("WebThickness", (double?)value); }
		}
		/// <summary>
		/// Thickness of the lower flange.
		/// </summary>
		public IfcPositiveLengthMeasure BottomFlangeThickness {
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["BottomFlangeThickness"]; }
			set { SetAttribute("BottomFlangeThickness", (double?)value); }
		}
		/// <summary>
		/// Radius of the lower flange fillet.
		/// </summary>
		public IfcNonNegativeLengthMeasure BottomFlangeFilletRadius {
			// Fillet and edge radii use a non-negative type, so zero is allowed where flange
			// widths and thicknesses use a positive one.
			get { return (IfcNonNegativeLengthMeasure)(double?)Attributes["BottomFlangeFilletRadius"]; }
			set { SetAttribute("BottomFlangeFilletRadius", (double?)value); }
		}
		/// <summary>
		/// Width of the upper flange.
		/// </summary>
		public IfcPositiveLengthMeasure TopFlangeWidth {
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["TopFlangeWidth"]; }
			set { SetAttribute("TopFlangeWidth", (double?)value); }
		}
		/// <summary>
		/// Thickness of the upper flange.
		/// </summary>
		public IfcPositiveLengthMeasure TopFlangeThickness {
			get { return (IfcPositiveLengthMeasure)(double?)Attributes["TopFlangeThickness"]; }
			set { SetAttribute("TopFlangeThickness", (double?)value); }
		}
		/// <summary>
		/// Radius of the upper flange fillet.
		/// </summary>
		public IfcNonNegativeLengthMeasure TopFlangeFilletRadius {
			get { return (IfcNonNegativeLengthMeasure)(double?)Attributes["TopFlangeFilletRadius"]; }
			set { SetAttribute("TopFlangeFilletRadius", (double?)value); }
		}
		/// <summary>
		/// Radius of the lower flange outer edge.
		/// </summary>
		public IfcNonNegativeLengthMeasure BottomFlangeEdgeRadius {
			get { return (IfcNonNegativeLengthMeasure)(double?)Attributes["BottomFlangeEdgeRadius"]; }
			set { SetAttribute("BottomFlangeEdgeRadius", (double?)value); }
		}
		/// <summary>
		/// Slope of the inner surface of the lower flange.
		/// </summary>
		public IfcPlaneAngleMeasure BottomFlangeSlope {
			// Slopes are plane angles; the unit depends on the model context, not on this class.
			get { return (IfcPlaneAngleMeasure)(double?)Attributes["BottomFlangeSlope"]; }
			set { SetAttribute("BottomFlangeSlope", (double?)value); }
		}
		/// <summary>
		/// Radius of the upper flange outer edge.
		/// </summary>
		public IfcNonNegativeLengthMeasure TopFlangeEdgeRadius {
			get { return (IfcNonNegativeLengthMeasure)(double?)Attributes["TopFlangeEdgeRadius"]; }
			set { SetAttribute("TopFlangeEdgeRadius", (double?)value); }
		}
		/// <summary>
		/// Slope of the inner surface of the upper flange.
		/// </summary>
		public IfcPlaneAngleMeasure TopFlangeSlope {
			get { return (IfcPlaneAngleMeasure)(double?)Attributes["TopFlangeSlope"]; }
			set { SetAttribute("TopFlangeSlope", (double?)value); }
		}
	}

}
