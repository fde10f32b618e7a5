using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcQuantityWeight
	/// </summary>
	public class IfcQuantityWeight : IfcPhysicalSimpleQuantity
	{
		#region Accessors

		/// <summary>
		/// Mass based quantity value.
		/// </summary>
		public IfcMassMeasure WeightValue
		{
			get
			{
				// The unboxing cast requires a boxed double or null; any other type throws
				// InvalidCastException.
				return (IfcMassMeasure)(double?)this.Attributes["WeightValue"];
			}
			set
			{
				this.SetAttribute<double?>("WeightValue", (double?)value);
			}
		}

		/// <summary>
		/// Formula that was used to determine the value of the quantity.
		/// </summary>
		/// <remarks>
		/// It can be used for scheduling and sequencing to determine the depending quantity.
		/// </remarks>
		public IfcLabel Formula
		{
			get
			{
				// A missing formula gives a null string.
				return (IfcLabel)(string)this.Attributes["Formula"];
			}
			set
			{
				this.SetAttribute<string>("Formula", (string)value);
			}
		}

		#endregion
	}
}
