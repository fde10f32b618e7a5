/*
 * Holds the eight coefficients of a spiral, from the septic term down to the constant term, each
 * as a length measure stored in the Attributes map under its own name. Every getter unboxes the
 * stored object as a nullable double before converting it, and every setter converts back to a
 * nullable double before calling SetAttribute. No references or aggregates are involved, so the
 * class needs no LoadValues override.
 */
namespace Ifc.Base.IfcClasses
{
	using System;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;

	/// <summary>
	/// IfcSeventhOrderPolynomialSpiral
	/// </summary>
	public partial class IfcSeventhOrderPolynomialSpiral : IfcSpiral
	{
		[DataMember(Order = 0)]
		public IfcLengthMeasure SepticTerm
		{
			get
			{
				// Unboxing to Nullable<double> needs the stored object to be a boxed double or
				// null. A boxed int or a string throws InvalidCastException here instead of being
				// converted.
				return (IfcLengthMeasure) (Nullable<double>) this.Attributes["SepticTerm"];
			}
			set
			{
				// Stores the value as a nullable double, which is the same form the getter expects
				// to unbox.
				this.SetAttribute<Nullable<double>>("SepticTerm", (Nullable<double>)value);
			}
		}

		[DataMember(Order = 1)]
		public IfcLengthMeasure SexticTerm
		{
			get
			{
				return (IfcLengthMeasure) (Nullable<double>) this.Attributes["SexticTerm"];
			}
			set
			{
				this.SetAttribute<Nullable<double>>("SexticTerm", (Nullable<double>)value);
			}
		}

		[DataMember(Order = 2)]
		public IfcLengthMeasure QuinticTerm
		{
			get
			{
				return (IfcLengthMeasure) (Nullable<double>) this.Attributes["QuinticTerm"];
			}
			set
			{
				this.SetAttribute<Nullable<double>>("QuinticTerm", (Nullable<double>)value);
			}
		}

		[DataMember(Order = 3)]
		public IfcLengthMeasure QuarticTerm
		{
			get
			{
				return (IfcLengthMeasure) (Nullable<double>) this.Attributes["QuarticTerm"];
			}
			set
			{
				this.SetAttribute<Nullable<double>>("QuarticTerm", (Nullable<double>)value);
			}
		}

		[DataMember(Order = 4)]
		public IfcLengthMeasure CubicTerm
		{
			get
			{
				return (IfcLengthMeasure) (Nullable<double>) this.Attributes["CubicTerm"];
			}
			set
			{
				this.SetAttribute<Nullable<double>>("CubicTerm", (Nullable<double>)value);
			}
		}

		[DataMember(Order = 5)]
		public IfcLengthMeasure QuadraticTerm
		{
			get
			{
				return (IfcLengthMeasure) (Nullable<double>) this.Attributes["QuadraticTerm"];
			}
			set
			{
				this.SetAttribute<Nullable<double>>("QuadraticTerm", (Nullable<double>)value);
			}
		}

		[DataMember(Order = 6)]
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

		[DataMember(Order = 7)]
		public IfcLengthMeasure ConstantTerm
		{
			get
			{
				// The constant term follows the same stored form as the seven higher-order terms
				// above.
				return (IfcLengthMeasure) (Nullable<double>) this.Attributes["ConstantTerm"];
			}
			set
			{
				this.SetAttribute<Nullable<double>>("ConstantTerm", (Nullable<double>)value);
			}
		}

		public IfcSeventhOrderPolynomialSpiral() {}
	}
}
