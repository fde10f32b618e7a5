using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcQuantityArea
	/// </summary>
	public class IfcQuantityArea : IfcPhysicalSimpleQuantity
	{
		#region Accessors

		/// <summary>
		/// Area based quantity value.
		/// </summary>
		public IfcAreaMeasure AreaValue
		{
			get
			{
				// The unboxing cast requires the stored object to be a boxed double or null. Any
				// other boxed numeric type throws InvalidCastException.
				return (IfcAreaMeasure)(double?)this.Attributes["AreaValue"];
			}
			set
			{
				this.SetAttribute<double?>("AreaValue", (double?)value);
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
				// A missing formula gives a null string before the cast.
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
