
namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// An object/element in the product structure which describes the super-elevation of horizontally curved tracks/rails that balances the centrifugal forces towards the middle of the curve.
	/// </summary>
	public class IfcAlignmentCant : IfcLinearElement
	{
		/// <summary>
		/// The distance of the rail head from the cant base line. The distance is measured from the cant base line to the bottom of the rail head in meters.
		/// </summary>
		/// <value>
		/// SELECT of NUMBER / IfcPositiveLengthMeasure / 
		/// EXAMPLE 0,150 (150 mm), if the product is represented by a vertical alignment, and the height of the
		/// representation is 150 mm.
		/// </value>
		public IfcPositiveLengthMeasure RailHeadDistance
		{
			// Unboxing to double? requires the stored object to be a boxed double or null. A boxed
			// int or decimal throws InvalidCastException here.
			get => (IfcPositiveLengthMeasure)(double?)this.Attributes["RailHeadDistance"];
			// The value is stored as a plain nullable double, so the getter's unbox matches what
			// this writes.
			set => this.SetAttribute("RailHeadDistance", (double?)value);
		}
	}
}
