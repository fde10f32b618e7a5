/*
 * Describes a static single displacement by three translations and three rotations. Each is held
 * as a nullable double in the attribute map and converted to its measure type on read.
 */
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralLoadSingleDisplacement : IfcStructuralLoadStatic
	{
		public IfcLengthMeasure DisplacementX
		{
			get
			{
				// The stored value must be null or a boxed double, since the getter unboxes
				// directly to double?; other numeric types would throw InvalidCastException.
				return (IfcLengthMeasure)(double?)base.Attributes["DisplacementX"];
			}
			set
			{
				this.SetAttribute<double?>("DisplacementX", (double?)value);
			}
		}

		public IfcLengthMeasure DisplacementY
		{
			get
			{
				return (IfcLengthMeasure)(double?)base.Attributes["DisplacementY"];
			}
			set
			{
				this.SetAttribute<double?>("DisplacementY", (double?)value);
			}
		}

		public IfcLengthMeasure DisplacementZ
		{
			get
			{
				return (IfcLengthMeasure)(double?)base.Attributes["DisplacementZ"];
			}
			set
			{
				this.SetAttribute<double?>("DisplacementZ", (double?)value);
			}
		}

		public IfcPlaneAngleMeasure RotationalDisplacementRX
		{
			get
			{
				// Rotations use the same storage as translations and differ only in the measure
				// type they are converted to.
				return (IfcPlaneAngleMeasure)(double?)base.Attributes["RotationalDisplacementRX"];
			}
			set
			{
				this.SetAttribute<double?>("RotationalDisplacementRX", (double?)value);
			}
		}

		public IfcPlaneAngleMeasure RotationalDisplacementRY
		{
			get
			{
				return (IfcPlaneAngleMeasure)(double?)base.Attributes["RotationalDisplacementRY"];
			}
			set
			{
				this.SetAttribute<double?>("RotationalDisplacementRY", (double?)value);
			}
		}

		public IfcPlaneAngleMeasure RotationalDisplacementRZ
		{
			get
			{
				return (IfcPlaneAngleMeasure)(double?)base.Attributes["RotationalDisplacementRZ"];
			}
			set
			{
				this.SetAttribute<double?>("RotationalDisplacementRZ", (double?)value);
			}
		}
	}
}
