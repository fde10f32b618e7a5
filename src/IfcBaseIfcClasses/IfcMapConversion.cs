/*
 * Coordinate operation holding six numeric values: eastings, northings, orthogonal height, the two
 * X axis components and a scale. All of them are kept in the Attributes map as nullable doubles
 * and converted to their measure types on read. That is why this class has no reference fields and
 * no LoadValues override.
 */
namespace Ifc.Base.IfcClasses
{
	public class IfcMapConversion : IfcCoordinateOperation
	{
		public IfcLengthMeasure Eastings
		{
			get { return (IfcLengthMeasure)(double?)this.Attributes["Eastings"]; }
			set { this.SetAttribute<double?>("Eastings", (double?)value); }
		}
		public IfcLengthMeasure Northings
		{
			get { return (IfcLengthMeasure)(double?)this.Attributes["Northings"]; }
			set { this.SetAttribute<double?>("Northings", (double?)value); }
		}
		public IfcLengthMeasure OrthogonalHeight
		{
			get { return (IfcLengthMeasure)(double?)this.Attributes["OrthogonalHeight"]; }
			set { this.SetAttribute<double?>("OrthogonalHeight", (double?)value); }
		}
		/// <summary>
		/// The six values are independent; no setter checks ranges or relations between them.
		/// </summary>
		public IfcReal XAxisAbscissa
		{
			get { return (IfcReal)(double?)this.Attributes["XAxisAbscissa"]; }
			set { this.SetAttribute<double?>("XAxisAbscissa", (double?)value); }
		}
		public IfcReal XAxisOrdinate
		{
			get { return (IfcReal)(double?)this.Attributes["XAxisOrdinate"]; }
			set { this.SetAttribute<double?>("XAxisOrdinate", (double?)value); }
		}
		public IfcReal Scale
		{
			get { return (IfcReal)(double?)this.Attributes["Scale"]; }
			set { this.SetAttribute<double?>("Scale", (double?)value); }
		}
	}
}
