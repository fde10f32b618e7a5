namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// The relationship object IfcRelAssignsToGroup allows to assign product objects to a group as defined by the IfcGroup entity. The relationship IfcRelAssignsToGroupByFactor has been extended to use a Factor assigned to the relationship that is then used by other applications to interpret the underlying operation. The most significant use of such a factor is the assignment of costing information to production services.
	/// </summary>
	public class IfcRelAssignsToGroupByFactor : IfcRelAssignsToGroup
	{
		/// <summary>
		/// A multiplication factor that quantifies the degree of influence of the related group in the performing of a process. If Factor is unset, then it is assumed that all objects are engaged to the same degree. The Factor is unitless, but can be given a unit by wrapping it with a IfcMeasureWithUnit entity.
		/// </summary>
		public IfcRatioMeasure Factor
		{
			// A null stored factor reads as a null measure, which the summary treats as all
			// objects engaged to the same degree.
			get { return (IfcRatioMeasure)(double?)Attributes["Factor"]; }
			// Written as a nullable double, so the factor can be cleared by assigning a null
			// value.
			set { SetAttribute<double?>("Factor", value); }
		}
	}

}
