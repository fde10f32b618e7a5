/*
 * Refraction index and dispersion of a surface style, both kept as nullable doubles in the
 * attribute store and converted to and from IfcReal on access.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcSurfaceStyleRefraction : IfcPresentationItem, IfcSurfaceStyleElementSelect
	{
		public  IfcReal RefractionIndex
		{
			get { return (IfcReal)(System.Nullable<double>)Attributes["RefractionIndex"]; }
			set { SetAttribute("RefractionIndex", (System.Nullable<double>)value); }
		}
		public  IfcReal DispersionFactor
		{
			get { return (IfcReal)(System.Nullable<double>)Attributes["DispersionFactor"]; }
			set { SetAttribute("DispersionFactor", (System.Nullable<double>)value); }
		}
	}
}
