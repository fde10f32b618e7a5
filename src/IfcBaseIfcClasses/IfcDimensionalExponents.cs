/*
 * Holds the seven base dimension exponents of a unit as nullable integers, each under its own key
 * in the inherited attribute bag, with no caching or loading step.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcDimensionalExponents : Ifc.Base.Instance
	{

		public int? LengthExponent
		{
			// The unboxing cast needs a boxed int or null; a stored value of another numeric type,
			// such as a long, would throw InvalidCastException.
			get { return (int?)Attributes["LengthExponent"]; }
			set { SetAttribute("LengthExponent", value); }
		}

		public int? MassExponent
		{
			get { return (int?)Attributes["MassExponent"]; }
			set { SetAttribute("MassExponent", value); }
		}

		public int? TimeExponent
		{
			get { return (int?)Attributes["TimeExponent"]; }
			set { SetAttribute("TimeExponent", value); }
		}

		public int? ElectricCurrentExponent
		{
			get { return (int?)Attributes["ElectricCurrentExponent"]; }
			set { SetAttribute("ElectricCurrentExponent", value); }
		}

		public int? ThermodynamicTemperatureExponent
		{
			get { return (int?)Attributes["ThermodynamicTemperatureExponent"]; }
			set { SetAttribute("ThermodynamicTemperatureExponent", value); }
		}

		public int? AmountOfSubstanceExponent
		{
			get { return (int?)Attributes["AmountOfSubstanceExponent"]; }
			set { SetAttribute("AmountOfSubstanceExponent", value); }
		}

		public int? LuminousIntensityExponent
		{
			get { return (int?)Attributes["LuminousIntensityExponent"]; }
			set { SetAttribute("LuminousIntensityExponent", value); }
		}

	}
}
