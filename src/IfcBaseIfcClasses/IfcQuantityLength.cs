using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcQuantityLength
	/// </summary>
	public class IfcQuantityLength : IfcPhysicalSimpleQuantity
	{
		#region Accessors

		/// <summary>
		/// Length based quantity value.
		/// </summary>
		public IfcLengthMeasure LengthValue
		{
			get
			{
				// The stored value must be a boxed double or null for this unbox to succeed.
				return (IfcLengthMeasure)(double?)this.Attributes["LengthValue"];
			}
			set
			{
				this.SetAttribute<double?>("LengthValue", (double?)value);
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
