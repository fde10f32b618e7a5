/*
 * Disk swept along a curve. The radii and parameter bounds sit in the attribute store as nullable
 * doubles, and Directrix is held as an Unknown id wrapper. The setter stores the curve and keeps
 * the returned id, LoadValues wraps the Directrix column id the same way, and the getter calls
 * EnsureLoaded and resolves the id through ObjectStore.
 */
using System.Data;

namespace Ifc.Base.IfcClasses
{
	public class IfcSweptDiskSolid : IfcSolidModel
	{
		private Unknown refDirectrix;

		public  IfcPositiveLengthMeasure Radius
		{
			// Each numeric getter unboxes to double?, so a stored value of another boxed type
			// throws InvalidCastException; null is handed on to the measure type's conversion.
			get { return (IfcPositiveLengthMeasure)(System.Nullable<double>)Attributes["Radius"]; }
			set { SetAttribute("Radius", (System.Nullable<double>)value); }
		}
		public  IfcPositiveLengthMeasure InnerRadius
		{
			get { return (IfcPositiveLengthMeasure)(System.Nullable<double>)Attributes["InnerRadius"]; }
			set { SetAttribute("InnerRadius", (System.Nullable<double>)value); }
		}
		public  IfcParameterValue StartParam
		{
			get { return (IfcParameterValue)(System.Nullable<double>)Attributes["StartParam"]; }
			set { SetAttribute("StartParam", (System.Nullable<double>)value); }
		}
		public  IfcParameterValue EndParam
		{
			get { return (IfcParameterValue)(System.Nullable<double>)Attributes["EndParam"]; }
			set { SetAttribute("EndParam", (System.Nullable<double>)value); }
		}
		public  IfcCurve Directrix
		{
			get
			{
				EnsureLoaded();
				if (refDirectrix == null)
					return null;
				return ObjectStore.Get<IfcCurve>(refDirectrix);
			}
			set
			{
				long value_instanceID = ObjectStore.SetInstanceAttribute<IfcCurve>(this, "Directrix", value);
				refDirectrix = new Unknown(value_instanceID);
			}
		}
		protected override void LoadValues(System.Data.DataRow row)
		{
			base.LoadValues(row);
			System.Data.DataColumnCollection columns = row.Table.Columns;
			System.Nullable<long> Directrix_ID = null;
			if (columns.Contains("Directrix"))
				Directrix_ID = (System.Nullable<long>)row.Field<System.Nullable<long>>("Directrix");
			if (Directrix_ID.HasValue)
				refDirectrix = new Unknown(Directrix_ID.Value);
		}
	}
}
