using Ifc.Base;

namespace Ifc.Base.IfcClasses
{
	/// <summary>
	/// Interface definition for IfcQuantityVolume
	/// </summary>
	public class IfcQuantityVolume : IfcPhysicalSimpleQuantity
	{
		#region Accessors

		/// <summary>
		/// Volume based quantity value.
		/// </summary>
		public IfcVolumeMeasure VolumeValue
		{
			get
			{
				// The stored value must be a boxed double or null for this unbox to succeed.
				return (IfcVolumeMeasure)(double?)this.Attributes["VolumeValue"];
			}
			set
			{
				this.SetAttribute<double?>("VolumeValue", (double?)value);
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
