/*
 * Holds the sine, linear and constant coefficients of a spiral as length measures in the
 * Attributes map. Each getter unboxes the stored object as a nullable double and converts it, and
 * each setter stores a nullable double.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSineSpiral
	/// </summary>
	public partial class IfcSineSpiral : IfcSpiral
	{
		[DataMember(Order = 0)]
		public IfcLengthMeasure SineTerm
		{
			get
			{
				// Works only if the stored object is a boxed double or null. A boxed float or int
				// throws InvalidCastException when it is unboxed.
				return (IfcLengthMeasure) (Nullable<double>) this.Attributes["SineTerm"];
			}
			set
			{
				this.SetAttribute<Nullable<double>>("SineTerm", (Nullable<double>)value);
			}
		}

		[DataMember(Order = 1)]
		public IfcLengthMeasure LinearTerm
		{
			get
			{
				return (IfcLengthMeasure) (Nullable<double>) this.Attributes["LinearTerm"];
			}
			set
			{
				this.SetAttribute<Nullable<double>>("LinearTerm", (Nullable<double>)value);
			}
		}

		[DataMember(Order = 2)]
		public IfcLengthMeasure ConstantTerm
		{
			get
			{
				return (IfcLengthMeasure) (Nullable<double>) this.Attributes["ConstantTerm"];
			}
			set
			{
				this.SetAttribute<Nullable<double>>("ConstantTerm", (Nullable<double>)value);
			}
		}

		public IfcSineSpiral() {}
	}
}
