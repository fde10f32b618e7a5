using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcQuantityTime
	/// </summary>
	public class IfcQuantityTime : IfcPhysicalSimpleQuantity
	{
		#region Accessors

		/// <summary>
		/// Time based quantity value.
		/// </summary>
		public IfcTimeMeasure TimeValue
		{
			get
			{
				// Unboxing requires a stored double or null; other numeric boxes throw.
				return (IfcTimeMeasure)(double?)this.Attributes["TimeValue"];
			}
			set
			{
				this.SetAttribute<double?>("TimeValue", (double?)value);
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
