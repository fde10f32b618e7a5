/*
 * Exposes six numeric dimensions: depth, width, thickness, two radii and a slope angle. Each is
 * stored in the Attributes table as a nullable double and converted to or from its measure type on
 * every access. The class keeps no backing fields and does not override LoadValues.
 */
using System;

namespace Ifc.Base.IfcClasses
{
	public class IfcLShapeProfileDef : IfcParameterizedProfileDef
	{
		#region Explicit attribute properties
		public IfcPositiveLengthMeasure /*IfcPositiveLengthMeasure*/ Depth
		{
		  // The unboxing cast needs a boxed double or null. A value stored as another numeric
		  // type, such as an int 5, throws InvalidCastException instead of converting.
		  get { return (IfcPositiveLengthMeasure)(double?)Attributes["Depth"]; }
		  set { this.SetAttribute<Nullable<double>>(/*IfcPositiveLengthMeasure*/"Depth", (Nullable<double>)value); }
		}
		public IfcPositiveLengthMeasure /*IfcPositiveLengthMeasure*/ Width
		{
		  get { return (IfcPositiveLengthMeasure)(double?)Attributes["Width"]; }
		  set { this.SetAttribute<Nullable<double>>(/*IfcPositiveLengthMeasure*/"Width", (Nullable<double>)value); }
		}
		public IfcPositiveLengthMeasure /*IfcPositiveLengthMeasure*/ Thickness
		{
		  get { return (IfcPositiveLengthMeasure)(double?)Attributes["Thickness"]; }
		  set { this.SetAttribute<Nullable<double>>(/*IfcPositiveLengthMeasure*/"Thickness", (Nullable<double>)value); }
		}
		public IfcNonNegativeLengthMeasure /*IfcNonNegativeLengthMeasure*/ FilletRadius
		{
		  get { return (IfcNonNegativeLengthMeasure)(double?)Attributes["FilletRadius"]; }
		  set { this.SetAttribute<Nullable<double>>(/*IfcNonNegativeLengthMeasure*/"FilletRadius", (Nullable<double>)value); }
		}
		public IfcNonNegativeLengthMeasure /*IfcNonNegativeLengthMeasure*/ EdgeRadius
		{
		  get { return (IfcNonNegativeLengthMeasure)(double?)Attributes["EdgeRadius"]; }
		  set { this.SetAttribute<Nullable<double>>(/*IfcNonNegativeLengthMeasure*/"EdgeRadius", (Nullable<double>)value); }
		}
		/// <summary>
		/// The angle is stored as a plain double, with no unit attached at this level.
		/// </summary>
		public IfcPlaneAngleMeasure /*IfcPlaneAngleMeasure*/ LegSlope
		{
		  get { return (IfcPlaneAngleMeasure)(double?)Attributes["LegSlope"]; }
		  set { this.SetAttribute<Nullable<double>>(/*IfcPlaneAngleMeasure*/"LegSlope", (Nullable<double>)value); }
		}
		#endregion
		#region Methods
		#endregion
	}
}
