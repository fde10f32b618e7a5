using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcQuantityNumber
	/// </summary>
	public class IfcQuantityNumber : IfcPhysicalSimpleQuantity
	{
		#region Accessors

		/// <summary>
		/// Number based quantity value.
		/// </summary>
		public IfcNumericMeasure NumberValue
		{
			get
			{
				// The stored value must be a boxed int or null for this cast to succeed. A boxed
				// double, for example, throws.
				return (IfcNumericMeasure)(int?)this.Attributes["NumberValue"];
			}
			set
			{
				this.SetAttribute<int?>("NumberValue", (int?)value);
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
