/*
 * Extends a single displacement with a curvature distortion value, stored like its components as a
 * nullable double.
 */
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	public class IfcStructuralLoadSingleDisplacementDistortion : IfcStructuralLoadSingleDisplacement
	{
		public IfcCurvatureMeasure Distortion
		{
			get
			{
				return (IfcCurvatureMeasure)(double?)base.Attributes["Distortion"];
			}
			set
			{
				this.SetAttribute<double?>("Distortion", (double?)value);
			}
		}
	}
}
