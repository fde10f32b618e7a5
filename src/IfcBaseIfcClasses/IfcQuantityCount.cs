using System;
using System.Data;
using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcQuantityCount
	/// </summary>
	public class IfcQuantityCount : IfcPhysicalSimpleQuantity
	{
		#region Accessors

		/// <summary>
		/// Count based quantity value.
		/// </summary>
		public IfcCountMeasure CountValue
		{
			get
			{
				// The (int?) unbox requires a boxed int, which is why LoadValues converts the row
				// value to Int32.
				return (IfcCountMeasure)(int?)this.Attributes["CountValue"];
			}
			set
			{
				this.SetAttribute<int?>("CountValue", (int?)value);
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
				return (IfcLabel)(string)this.Attributes["Formula"];
			}
			set
			{
				// Stored as a plain string; null clears the formula.
				this.SetAttribute<string>("Formula", (string)value);
			}
		}
		#endregion
		/// <summary>
		/// Loads simple (non aggregate) attributes from a newly loaded <see cref="DataRow"/>.
		/// </summary>
		protected override void LoadValues(System.Data.DataRow row)
		{
			// Call base class to load simple attributes.
			base.LoadValues(row);

			// Requires a CountValue column holding a value convertible to Int32. Decimals are
			// rounded, values outside the int range throw OverflowException, and a database null
			// throws InvalidCastException.
			this.Attributes["CountValue"] = Convert.ToInt32(row["CountValue"]);
		}
	}
}
