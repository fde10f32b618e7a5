/*
 * Describes a static linear load by three force and three moment components. Each is a nullable
 * double in the attribute map, converted to its measure type on read.
 */
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralLoadLinearForce : IfcStructuralLoadStatic
	{
		public IfcLinearForceMeasure LinearForceX
		{
			get
			{
				// The unbox to double? requires null or a boxed double; any other stored type
				// throws InvalidCastException before the measure conversion runs.
				return (IfcLinearForceMeasure)(double?)base.Attributes["LinearForceX"];
			}
			set
			{
				// The measure is converted to double? before storing, which is the form the getter
				// unboxes.
				this.SetAttribute<double?>("LinearForceX", (double?)value);
			}
		}

		public IfcLinearForceMeasure LinearForceY
		{
			get
			{
				return (IfcLinearForceMeasure)(double?)base.Attributes["LinearForceY"];
			}
			set
			{
				this.SetAttribute<double?>("LinearForceY", (double?)value);
			}
		}

		public IfcLinearForceMeasure LinearForceZ
		{
			get
			{
				return (IfcLinearForceMeasure)(double?)base.Attributes["LinearForceZ"];
			}
			set
			{
				this.SetAttribute<double?>("LinearForceZ", (double?)value);
			}
		}

		public IfcLinearMomentMeasure LinearMomentX
		{
			get
			{
				return (IfcLinearMomentMeasure)(double?)base.Attributes["LinearMomentX"];
			}
			set
			{
				this.SetAttribute<double?>("LinearMomentX", (double?)value);
			}
		}

		public IfcLinearMomentMeasure LinearMomentY
		{
			get
			{
				return (IfcLinearMomentMeasure)(double?)base.Attributes["LinearMomentY"];
			}
			set
			{
				this.SetAttribute<double?>("LinearMomentY", (double?)value);
			}
		}

		public IfcLinearMomentMeasure LinearMomentZ
		{
			get
			{
				return (IfcLinearMomentMeasure)(double?)base.Attributes["LinearMomentZ"];
			}
			set
			{
				this.SetAttribute<double?>("LinearMomentZ", (double?)value);
			}
		}
	}
}
