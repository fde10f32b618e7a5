/*
 * Describes a static planar load by three force components held as nullable doubles in the
 * attribute map.
 */
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralLoadPlanarForce : IfcStructuralLoadStatic
	{
		public IfcPlanarForceMeasure PlanarForceX
		{
			get
			{
				// Each getter unboxes to double? before converting, so the conversion receives
				// null for an unset component.
				return (IfcPlanarForceMeasure)(double?)base.Attributes["PlanarForceX"];
			}
			set
			{
				this.SetAttribute<double?>("PlanarForceX", (double?)value);
			}
		}

		public IfcPlanarForceMeasure PlanarForceY
		{
			get
			{
				return (IfcPlanarForceMeasure)(double?)base.Attributes["PlanarForceY"];
			}
			set
			{
				this.SetAttribute<double?>("PlanarForceY", (double?)value);
			}
		}

		public IfcPlanarForceMeasure PlanarForceZ
		{
			get
			{
				return (IfcPlanarForceMeasure)(double?)base.Attributes["PlanarForceZ"];
			}
			set
			{
				this.SetAttribute<double?>("PlanarForceZ", (double?)value);
			}
		}
	}
}
