/*
 * Map conversion that adds separate X, Y and Z factors, stored like the inherited values as
 * nullable doubles in the Attributes map.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcMapConversionScaled : IfcMapConversion
	{
		/// <summary>
		/// Kept alongside the inherited Scale; nothing here combines the factors with it.
		/// </summary>
		public IfcReal FactorX
		{
			get { return (IfcReal)(double?)this.Attributes["FactorX"]; }
			set { this.SetAttribute<double?>("FactorX", (double?)value); }
		}
		public IfcReal FactorY
		{
			get { return (IfcReal)(double?)this.Attributes["FactorY"]; }
			set { this.SetAttribute<double?>("FactorY", (double?)value); }
		}
		public IfcReal FactorZ
		{
			get { return (IfcReal)(double?)this.Attributes["FactorZ"]; }
			set { this.SetAttribute<double?>("FactorZ", (double?)value); }
		}
	}
}
